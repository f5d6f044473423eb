using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace iLogic
{
	// Used by a compiled and being evaluated iLogicVb rule. Holds the values of the CAD parameters
	// used by the rule (those in use and from the root document) and writes the values changed by
	// the rule back to the CAD model.
	internal class RuleParamChanger : IParamChanger
	{
		public RuleParamChanger(Document rootDoc)
		{
			m_rootDoc = rootDoc;
			m_valueList = new List<ParamWithChanged>();
		}

		internal void SetParamLists(List<CadParamWithName> paramsIdent)
		{
			m_params = paramsIdent;
        }

		/// <summary>
		/// Only parameters flagged IsUsed get a slot, so the index passed to SetVal and Value
		/// counts used parameters in m_params order, not all of m_params. SetParamLists must be
		/// called first.
		/// </summary>
		public void RuntimeSetInitialParamValues()
		{
			foreach (CadParamWithName cp in m_params)
			{
				if (cp.IsUsed)
				{
					AddVal(cp, m_rootDoc);
				}
			}
		}

		/// <summary>
		/// Writes back only the values marked changed and clears the mark, so a second call without
		/// new changes writes nothing.
		/// </summary>
		public void OutputToCadModel()
		{
			int errCode = 0;
			int numFailures = 0;

			bool ensuredEdit = false;
			foreach (ParamWithChanged pwat in m_valueList)
			{
				if (pwat.changed)
				{
					// The edit scope is entered once, and only if at least one value changed; a
					// run that changes nothing leaves the model untouched.
					if (!ensuredEdit)
					{
						iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kModelStates);
						ensuredEdit = true;
					}

					try
					{
						errCode = pwat.m_param.ChangeParamIf(pwat.pVal, m_rootDoc);
					}
					catch (System.UnauthorizedAccessException uae)
					{
						// Rethrown with the parameter name so the user sees which read-only
						// parameter the rule tried to set.
						throw new System.UnauthorizedAccessException(String.Format(ExceptionMsgs.CannotChangeReadonlyParameter, pwat.m_param.CadParam.Name), uae);
                    }

                    // A positive code counts as a failure; the count is not reported outside this
                    // method.
                    if (errCode > 0)
                        numFailures++;
	
                    pwat.changed = false;
                }
			}
		}


		// Implements IParamChanger interface
		private void AddVal(CadParamWithName param, Document doc)
		{
			m_valueList.Add(new ParamWithChanged(param, doc));
		}
		/// <summary>
		/// An index past the end is ignored. A value equal within the tight tolerance is not marked
		/// changed, so it causes no model write.
		/// </summary>
		public void SetVal(int index, double rv)
		{
			if (index >= m_valueList.Count)
				return;

            if (!DoubleUtil.DoublesAreEqualTight(rv, m_valueList[index].pVal.DoubleValue))
            {
                m_valueList[index].pVal.DoubleValue = rv;
                m_valueList[index].changed = true;
            }
		}
		public void SetVal(int index, string s)
		{
			if (index >= m_valueList.Count)
				return;

			if (s != m_valueList[index].pVal.StringValue)
			{
				m_valueList[index].pVal.StringValue = s;
				m_valueList[index].changed = true;
			}
		}
		public void SetVal(int index, bool b)
		{
			if (index >= m_valueList.Count)
				return;

			if (b != m_valueList[index].pVal.BooleanValue)
			{
				m_valueList[index].pVal.BooleanValue = b;
				m_valueList[index].changed = true;
			}
		}
		public void SetLmiVal(int index, object obj)
		{
			// Not used for CAD parameters; intentionally does nothing.
		}
		/// <summary>
		/// An index past the end reads as 0.0, the empty string or false rather than throwing.
		/// </summary>
		public double Value(int index)
		{
			if (index >= m_valueList.Count)
				return 0.0;
			return m_valueList[index].pVal.DoubleValue;
		}
		public string StringValue(int index)
		{
			if (index >= m_valueList.Count)
				return string.Empty;
			return m_valueList[index].pVal.StringValue;
		}
		public bool BooleanValue(int index)
		{
			if (index >= m_valueList.Count)
				return false;
			return m_valueList[index].pVal.BooleanValue;
		}
		public object LmiValue(int index)
		{
			// Not used for CAD parameters; returns a harmless non-null value.
			return index;
		}

		/// <summary>
		/// After this, any SetVal, Value or OutputToCadModel call throws, because the value list is
		/// null.
		/// </summary>
		public void Detach()
		{
			m_valueList = null;
			m_rootDoc = null;
		}

		private Document m_rootDoc;

		// The parameter values of the rule (IParamChanger implementation).
		// Only the parameters in m_params that are in use (IsUsed), read from m_rootDoc.
		private List<ParamWithChanged> m_valueList;
		private List<CadParamWithName> m_params;



	}

	/// <summary>
	/// One parameter's value as seen by the rule, read from the document at construction, plus
	/// whether the rule has changed it since the last write-back.
	/// </summary>
	public class ParamWithChanged
	{
		public ParamWithChanged(CadParamWithName param, Document doc)
		{
			m_param = param;
			pVal = m_param.GetValueForRule(doc);
		}

		public CadParamWithName m_param;
		public CadParamValue pVal;
		public bool changed;
	}
}
