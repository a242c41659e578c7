// Stand-in for UnityToolbag's Dispatcher (not UnityToolbag): runs actions on the main thread, waiting for them from other threads.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace UnityToolbag {
	public class Dispatcher : MonoBehaviour {
		private static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action> ();

		// The thread that first touches the class, until a dispatcher wakes on the main thread.
		private static volatile int mainThreadId = Environment.CurrentManagedThreadId;

		/// <summary>Runs at once on the main thread; from another thread, waits for the next Update to run it.</summary>
		public static void Invoke (Action action) {
			if (Environment.CurrentManagedThreadId == mainThreadId) {
				action ();
				return;
			}
			var done = new ManualResetEventSlim (false);
			Exception error = null;
			queue.Enqueue (() => {
				try {
					action ();
				} catch (Exception e) {
					error = e;
				} finally {
					done.Set ();
				}
			});
			done.Wait ();
			if (error != null)
				ExceptionDispatchInfo.Capture (error).Throw ();
		}

		private void Awake () {
			mainThreadId = Environment.CurrentManagedThreadId;
		}

		private void Update () {
			while (queue.TryDequeue (out Action next))
				next ();
		}
	}
}
