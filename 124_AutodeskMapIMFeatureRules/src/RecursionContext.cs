/*
 * Lets nested uses of one name share a key/value store within a logical call flow. The first
 * instance created for a name, while no store exists, owns a new Data store and publishes it in a
 * per-name AsyncLocal slot. Later instances for that name, in the same flow or in async work that
 * inherits it, reuse that store. A nested instance snapshots the store before its first write and
 * restores it on Dispose; disposing the owner clears the slot.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System.Collections.Concurrent;
using System.Threading;

namespace Autodesk.Map.IM.FeatureRules
{
	public class RecursionContext : IDisposable
	{
		public RecursionContext([ NotNull ] string name)
		{
			if (name == null) throw new ArgumentNullException("name");

			// Only the owning instance keeps name; nested ones leave it null, and Dispose uses
			// that to choose between clearing the slot and restoring a snapshot.
			var recursionContextData = CallContext.GetData(name);
			if (recursionContextData == null)
			{
				this.name = name;
				data = new Data();
				CallContext.SetData(name, data);
			}
			else
			{
				data = recursionContextData;
			}
		}

		[DelegationMethod]
		public object GetValue(object key)
		{
			if (isDisposed) throw new ObjectDisposedException(GetType().Name);
			return data.GetValue(key);
		}

		[DelegationMethod]
		public T GetValue<T>(object key)
		{
			if (isDisposed) throw new ObjectDisposedException(GetType().Name);
			var stored = data.GetValue(key);
			// A missing key and a value of another type both give default(T); for example, a
			// stored string read as int yields 0.
			return stored is T t ? t : default(T);
		}

		[DelegationMethod]
		public void SetValue(object key, object value)
		{
			if (isDisposed) throw new ObjectDisposedException(GetType().Name);
			// This reference test holds only when name and savePoint are both null. So only a
			// nested instance takes a snapshot, on its first write, before changing the shared
			// data.
			if ((object)name == savePoint)
				savePoint = new Data.SavePoint(data);
			data.SetValue(key, value);
		}

		~RecursionContext()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				isDisposed = true;
				// A call from the finalizer skips the restore, while the owner clears the slot in
				// either case.
				if (name != null)
					CallContext.SetData(name, null);
				else if (disposing && savePoint != null)
					savePoint.Restore(data);
			}
		}

		private readonly string name;
		private readonly Data data;
		private Data.SavePoint savePoint;
		private bool isDisposed;

		[Serializable]
		private sealed class Data
		{
			internal object GetValue(object key)
			{
				var keysAndValues = this.keysAndValues;
				object value;
				return keysAndValues != null && keysAndValues.TryGetValue(key, out value) ? value : null;
			}

			internal void SetValue(object key, object value)
			{
				var keysAndValues = this.keysAndValues;
				if (keysAndValues == null)
					this.keysAndValues = keysAndValues = new HashMap<object, object>();
				keysAndValues[key] = value;
			}

			internal sealed class SavePoint
			{
				internal SavePoint([ NotNull ] Data data)
				{
					if (data == null) throw new ArgumentNullException("data");
					var keysAndValues = data.keysAndValues;
					if (keysAndValues != null)
						this.keysAndValues = keysAndValues.Clone();
				}

				internal void Restore([ NotNull ] Data data)
				{
					if (data == null) throw new ArgumentNullException("data");
					data.keysAndValues = keysAndValues;
				}

				private readonly HashMap<object, object> keysAndValues;
			}

			private HashMap<object, object> keysAndValues;
		}
		private static class CallContext
		{
			private static ConcurrentDictionary<string, AsyncLocal<Data>> state = new ConcurrentDictionary<string, AsyncLocal<Data>>();

			/// <summary>
			/// GetOrAdd creates a name's AsyncLocal slot once; the value set is seen by the current
			/// flow and by async work started from it afterwards.
			/// </summary>
			public static void SetData(string name, Data data) =>
					state.GetOrAdd(name, _ => new AsyncLocal<Data>()).Value = data;

			public static Data GetData(string name) =>
					state.TryGetValue(name, out var data)
							? data.Value
							: null;
		}
	}
}
