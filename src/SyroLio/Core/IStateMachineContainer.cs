/*
 * Interface with a Next method taking the previous StateCommand, and a GameObject property.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public interface IStateMachineContainer
    {
        void Next(StateCommand previousState);
        GameObject GameObject { get; }
    }
}
