/*
 * Keeps one process-wide table of initial-form plug-ins, which each instance fills from its
 * Register method (marked PlugInInit) using the definition it is given. GetInitialPlugIns first
 * asks PlugInSupport to load plug-ins of the initial-form type, then copies the table's values
 * into a new list ordered by each instance's stored priority. Subclasses supply Initialize and
 * Terminate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;

namespace Autodesk.Map.IM.Forms
{
	public abstract class AbstractInitialFormPlugIn
	{
		/// <summary>
		/// Shared by all subclasses and created on the first Register; while it is still null
		/// GetInitialPlugIns returns an empty list.
		/// </summary>
		private static Hashtable registeredInitialFormPlugIns = null;

		private int priority;

		protected AbstractInitialFormPlugIn()
		{
		}

		public abstract bool Initialize(IInitialForm form);

		public abstract bool Terminate();

		[PlugInInit]
		protected virtual void Register(PlugInDefinition definition)
		{
			// Stored even when the instance is not added below, so it only matters for the
			// instance kept in the table.
			priority = definition.Priority;
			if (object.ReferenceEquals(null, registeredInitialFormPlugIns))
			{
				registeredInitialFormPlugIns = new Hashtable();
			}
			// A later definition with the same string is ignored, so the first instance registered
			// under that key stays.
			if (!registeredInitialFormPlugIns.ContainsKey(definition.ToString()))
			{
				registeredInitialFormPlugIns.Add(definition.ToString(), this);
			}
		}

		public static IList<AbstractInitialFormPlugIn> GetInitialPlugIns()
		{
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.InitialFormPlugIn);
			List<AbstractInitialFormPlugIn> sortedList = new List<AbstractInitialFormPlugIn>();
			if (!object.ReferenceEquals(null, registeredInitialFormPlugIns))
			{
				IEnumerator enumerator = default(IEnumerator);
				try
				{
					enumerator = registeredInitialFormPlugIns.Values.GetEnumerator();
					while (enumerator.MoveNext())
					{
						AbstractInitialFormPlugIn abstractInitialFormPlugIn = (AbstractInitialFormPlugIn)enumerator.Current;
						// Sorted by ascending priority below. Plug-ins with the same priority are
						// all kept.
						sortedList.Add(abstractInitialFormPlugIn);
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
			}
			// List.Sort is not stable, so plug-ins that share a priority come out in no set order.
			sortedList.Sort((a, b) => a.priority.CompareTo(b.priority));
			return sortedList;
		}
	}
}
