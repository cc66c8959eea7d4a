/*
 * Store abstraction: Initialize registers the products, then Purchase by id reports back through
 * the two events.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.IAP
{
    public interface IIAPPlatform
    {
        event Action<string> OnSuccessed;
        event Action<string> OnFailed;

        void Initialize(List<StoreProduct> products);
        void Purchase(string id);
    }
}
