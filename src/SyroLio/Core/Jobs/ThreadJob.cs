/*
 * Runs a delegate on the .NET thread pool and reports its outcome to a responder. ExecuteAsyncJob
 * packs action, input and responder into an array that ExecuteJob unpacks by position. Any
 * exception from the action is caught and handed to OnJobFault. Both callbacks run on the pool
 * thread, not on Unity's main thread.
 */
using System;
using System.Threading;
using UnityEngine;


namespace SyroLio.Core.Jobs
{
    public sealed class ThreadJobResponder
    {
        public readonly Action<object> OnJobSuccess;
        public readonly Action<Exception> OnJobFault;

        public ThreadJobResponder(Action<object> onJobSuccess, Action<Exception> onJobFault)
        {
            OnJobSuccess = onJobSuccess;
            OnJobFault = onJobFault;
        }
    }

    public static class ThreadJobs
    {
        public delegate object ThreadJobAction(object input);

        public static void ExecuteAsyncJob(ThreadJobAction jobAction, object jobInput, ThreadJobResponder responder)
        {
            // The array order must match the indexes read in ExecuteJob: action at 0, input at 1,
            // responder at 2.
            ThreadPool.QueueUserWorkItem(ExecuteJob, new object[]{jobAction, jobInput, responder});
        }

        private static void ExecuteJob(object state)
        {
            var stateArray = state as object[];
            var jobAction = stateArray[0] as ThreadJobAction;
            var jobInput = stateArray[1];
            var responder = stateArray[2] as ThreadJobResponder;

            bool success;
            object result = null;
            Exception exception = null;
            
            try
            {
                result = jobAction.Invoke(jobInput);
                success = true;
            }
            catch (Exception e)
            {
                exception = e;
                success = false;
            }

            // With no responder, the result or exception is discarded.
            if (responder != null)
            {
                if(success)
                    responder.OnJobSuccess(result);
                else
                    responder.OnJobFault(exception);
            }
        }
    }
}
