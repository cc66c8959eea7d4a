/*
 * Pairs a result callback with an optional fault callback; both fields stay public and
 * reassignable, and fault is null when omitted.
 */
using System;

namespace SyroLio.Core
{
    public sealed class Responder<T>
    {
        public Action<T> result;
        public Action<T> fault;

        public Responder(Action<T> result, Action<T> fault = null)
        {
            this.result = result;
            this.fault = fault;
        }
    }
}
