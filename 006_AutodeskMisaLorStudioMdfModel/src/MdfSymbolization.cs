/*
 * Abstract wrapper base for native symbolizations. It offers a typed view of the stored pointer
 * and requires each concrete subclass to implement its own Clone.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
	abstract public class MdfSymbolization : MdfObject
	{
		public unsafe MdfSymbolization(Symbolization* pSymbolization) : base(pSymbolization) { }
		public abstract override System.Object Clone();
		internal unsafe Symbolization* GetInternalSymbolization()
		{
			return (Symbolization*)GetInternalObject(); 
		}
		public void DisposeManagedResources()
		{
			System.GC.SuppressFinalize(this);
		}
	}
}
