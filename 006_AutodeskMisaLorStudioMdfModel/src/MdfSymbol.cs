/*
 * Abstract base for wrappers around a native Symbol, where every property reads the native object
 * on each access instead of caching. Size, insertion point and rotation come back as strings. Size
 * context and unit are native integers cast to managed enums.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
	abstract public class MdfSymbol : MdfObject
    {
		public unsafe MdfSymbol(Symbol* pSymbol) : base(pSymbol) {}

		/// <summary>
		/// The cast does no range check, so a native value with no matching member still comes back
		/// as that number.
		/// </summary>
		public unsafe MdfSizeContext SizeContext { get { return (MdfSizeContext)GetInternalSymbol()->GetSizeContext(); } }

		public unsafe MdfLengthUnit Unit { get { return (MdfLengthUnit)GetInternalSymbol()->GetUnit(); } }

		public unsafe string SizeX { get { return new System.String(StringConvert.WCHARToLPWSTR(GetInternalSymbol()->GetSizeX())); } }

		public unsafe string SizeY { get { return new System.String(StringConvert.WCHARToLPWSTR(GetInternalSymbol()->GetSizeY())); } }

		public unsafe string InsertionPointX { get { return new System.String(StringConvert.WCHARToLPWSTR(GetInternalSymbol()->GetInsertionPointX())); } }

		public unsafe string InsertionPointY { get { return new System.String(StringConvert.WCHARToLPWSTR(GetInternalSymbol()->GetInsertionPointY())); } }

		public unsafe bool MaintainAspect { get { return GetInternalSymbol()->GetMaintainAspect(); } }

		public unsafe string Rotation { get { return new System.String(StringConvert.WCHARToLPWSTR(GetInternalSymbol()->GetRotation())); } }

		public abstract override object Clone();

		internal unsafe Symbol* GetInternalSymbol()
		{
			return (Symbol*)GetInternalObject();
		}

		public void DisposeManagedResources()
		{
			System.GC.SuppressFinalize(this);
		}

	}
}
