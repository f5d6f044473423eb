/*
 * Holds a name, a StartsWith flag and one of two callbacks: each constructor stores either a
 * parameterless FunctionDelegate or a GenericDelegate over ObjectContainer. Each Execute overload
 * runs its own callback and throws if that one was not supplied.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
namespace Autodesk.Map.IM.SqlSheet
{

	internal class SqlSheetCommand
	{


		private string _Name = "";
		private FunctionDelegate _Fun;
		private GenericDelegate<ObjectContainer> _GenericDelegate;
		private bool _StartsWith = false;

		public SqlSheetCommand(string name,bool startsWith,FunctionDelegate fun)
		{
			_Name = name;
			_Fun = fun;
			_StartsWith = startsWith;
		}

		public SqlSheetCommand(string name,bool startsWith,GenericDelegate<ObjectContainer> genericDelegate)
		{
			_Name = name;
			_GenericDelegate = genericDelegate;
			_StartsWith = startsWith;
		}


		public string Name
		{
			get
			{
				return _Name;
			}
		}

		public bool StartsWith
		{
			get
			{
				return _StartsWith;
			}
		}

		public FunctionDelegate Fun
		{
			get
			{
				return _Fun;
			}
		}
		
		public GenericDelegate<ObjectContainer> GenericDelegate
		{
			get
			{
				return _GenericDelegate;
			}
		}

		/// <summary>
		/// Works only for instances built with the FunctionDelegate constructor; otherwise it
		/// throws InvalidOperationException.
		/// </summary>
		public void Execute()
		{
			if(_Fun == null)
			{
				throw new InvalidOperationException("_Fun is not set");
			}

			_Fun();
		}
		
		public void Execute(object parameter)
		{
			if(_GenericDelegate == null)
			{
				throw new InvalidOperationException("_GenericDelegate is not set");
			}

			// Each call wraps the argument in a new container, so the delegate receives it through
			// O.
			ObjectContainer oc = new ObjectContainer();
			oc.O = parameter;

			_GenericDelegate(oc);
		}

	}

}
