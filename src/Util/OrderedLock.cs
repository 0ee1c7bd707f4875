using System;
using System.Threading;

namespace USSIMOview.Util
{
    /// <summary>
    /// Represents a particular instance of a lock that preserves the order of arrival of the locking threads.
    /// </summary>
    public class OrderedLock
    {
        private object locker = new object();

        // We store a reference to the signal of the last entry thread in a thread static variable. 
        // This is set when a thread calls Lock.Enter.
        [ThreadStatic]
        private static Signal staticCurrentSignal;

        // A signal object is an indirection between two threads where one thread marks its 
        // entry into the shared resource by signaling to the next entering thread.
        // The thread that needs access to the shared resource may wait on the signal of the previous thread.
        private class Signal { public bool IsSet; }

        /// <summary>
        /// Used to store the Signal that should block subsequent threads entering the Lock.
        /// </summary>
        private Signal nextSignal;

        /// <summary>
        /// This method ensures the exclusive entry to the lock. At any given time, there will only 
        /// ever be one thread inside a region delineated by a call to Lock.Enter and Lock.Exit.
        /// </summary>
        public void Enter()
        {
            // Each entry gets a fresh signal; the next thread to enter waits on it until this
            // thread calls Exit.
            Signal mySignal = new Signal();

            // lock this bit to make the whole thing thread safe
            Signal prevSignal = null;
            // Only the swap of nextSignal is guarded here, so threads queue in the order they pass
            // this lock, not the order they called Enter.
            lock (locker)
            {
                if (this.nextSignal != null)
                {
                    prevSignal = this.nextSignal;
                }
                this.nextSignal = mySignal;
            }

            try
            {
                // The first time the thread enters, prevSignal is null - because this thread 
                // is the first one in. Subsequent threads will block as long as there is a thread 
                // in the 'shared region'. We use the signal mechanism to block.
                if (prevSignal != null && !prevSignal.IsSet)
                {
                    // Locking on the signal itself pairs with the lock in Exit, so the IsSet check
                    // and Monitor.Wait cannot miss the Pulse.
                    lock (prevSignal)
                    {
                        // Re-checking in a loop covers a wake-up that arrives before IsSet is
                        // true.
                        while (!prevSignal.IsSet)
                        {
                            Monitor.Wait(prevSignal);
                        }
                    }
                }
            }
            finally
            {
                // Store the current signal inside thread local storage so that it can be referenced 
                // in a call to Lock.Exit.
                OrderedLock.staticCurrentSignal = mySignal;
            }
        }

        public void Exit()
        {
            // Store the current signal locally - because the ThreadStatic variable could get 
            // modified before the monitor can be released. The OrderedLock methods are 
            // designed so that they can work in an asynchronous callback environment - where a 
            // thread can start entering and exiting the lock before the previous thread has 
            // exited the region.
            Signal currSignal = OrderedLock.staticCurrentSignal;

            // A thread that never entered has no signal, so Exit does nothing for it.
            if (currSignal == null)
            {
                return;
            }

            lock (currSignal)
            {
                // once the value of this is true: The monitor can never lock again.
                currSignal.IsSet = true;
                // Pulse wakes the one thread waiting on this signal, which is the thread that
                // queued directly behind this one.
                Monitor.Pulse(currSignal);
            }
        }
    }
}
