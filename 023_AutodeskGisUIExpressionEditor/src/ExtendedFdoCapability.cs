/*
 * Turns one integer of capability flags into lists of filter condition types, spatial operations,
 * distance operations and expression types, taken from the FDO enums. Two further lists, function
 * definitions and defined spatial operations, start empty here and are filled through their
 * getters. All lists are created in the constructor and handed out live by the properties. Dispose
 * disposes the collected function definitions.
 */
using System;
using System.Collections;
using Exp = OSGeo.FDO.Expression;
using Filt = OSGeo.FDO.Filter;
using Capabilities = OSGeo.FDO.Connections.Capabilities;

namespace Autodesk.Gis.UI.ExpressionEditor
{

public class ExtendedFdoCapability : IDisposable
	{
		private ArrayList conditionTypes;
		private ArrayList spatialOperations;
		private ArrayList distanceOperations;
		private ArrayList expressionType;
		private ArrayList functionDefinitions;
		private ArrayList definedSpatialOperations;
		private bool      disposed;

		public ExtendedFdoCapability()
			{
			this.conditionTypes             = new ArrayList();
			this.spatialOperations          = new ArrayList();
			this.distanceOperations         = new ArrayList();
			this.expressionType             = new ArrayList();
			this.functionDefinitions        = new ArrayList();
			this.definedSpatialOperations   = new ArrayList();
			}
		/// <summary>
		/// Value -1 leaves every list empty. Each set bit appends one enum value in the order
		/// tested, so 1 + 16 + 256 + 65536 gives expression type Basic, conditions Comparison and
		/// Spatial, and spatial operation Intersects.
		/// </summary>
		public ExtendedFdoCapability(int expressionCapability) : this()
			{
			if(expressionCapability != -1)
				{
				// ExpressionType
				if((expressionCapability & 1) != 0)
					this.expressionType.Add(Exp.ExpressionType.ExpressionType_Basic); 
				if((expressionCapability & 2) != 0)
					this.expressionType.Add(Exp.ExpressionType.ExpressionType_Function); 
				if((expressionCapability & 4) != 0)
					this.expressionType.Add(Exp.ExpressionType.ExpressionType_Parameter); 

				// condition
				if((expressionCapability & 16) != 0)
					this.conditionTypes.Add(Filt.ConditionType.ConditionType_Comparison); 
				if((expressionCapability & 32) != 0)
					this.conditionTypes.Add(Filt.ConditionType.ConditionType_Like); 
				if((expressionCapability & 64) != 0)
					this.conditionTypes.Add(Filt.ConditionType.ConditionType_In); 
				if((expressionCapability & 128) != 0)
					this.conditionTypes.Add(Filt.ConditionType.ConditionType_Null); 
				// Spatial operation bits are read only when the Spatial condition bit 256 is set,
				// so 65536 on its own adds nothing.
				if((expressionCapability & 256) != 0)
					{
					this.conditionTypes.Add(Filt.ConditionType.ConditionType_Spatial); 
					//Spatial Operations
					if((expressionCapability & 4096) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Contains); 
					if((expressionCapability & 8192) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Crosses); 
					if((expressionCapability & 16384) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Disjoint); 
					if((expressionCapability & 32768) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Equals); 
					if((expressionCapability & 65536) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Intersects); 
					if((expressionCapability & 131072) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Overlaps); 
					if((expressionCapability & 262144) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Touches); 
					if((expressionCapability & 524288) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Within); 
					if((expressionCapability & 1048576) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_CoveredBy); 
					if((expressionCapability & 2097152) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_Inside); 
					if((expressionCapability & 4194304) != 0)
						this.spatialOperations.Add(Filt.SpatialOperations.SpatialOperations_EnvelopeIntersects); 
					}
				// Likewise, the distance operation bits 16777216 and 33554432 are read only when
				// bit 512 is set.
				if((expressionCapability & 512) != 0) 
					{
					this.conditionTypes.Add(Filt.ConditionType.ConditionType_Distance); 
					//Distance Operations
					if((expressionCapability & 16777216) != 0)
						this.distanceOperations.Add(Filt.DistanceOperations.DistanceOperations_Beyond); 
					if((expressionCapability & 33554432) != 0)
						this.distanceOperations.Add(Filt.DistanceOperations.DistanceOperations_Within); 
					}
				}
			}
		/// <summary>
		/// Only functionDefinitions is walked for disposal, and only on the explicit path; the
		/// other lists hold enum values, which need no disposal.
		/// </summary>
		protected virtual void Dispose(bool disposing)
			{
			if(!this.disposed)
				{
				if(disposing && this.functionDefinitions != null && this.functionDefinitions.Count != 0)
					{
					// Each element must be a FunctionDefinition or the foreach cast throws; the
					// empty using disposes it.
					foreach(Capabilities.FunctionDefinition funcDef in this.functionDefinitions)
						using(funcDef){}
					this.functionDefinitions.Clear();
					}
				disposed = true;
				if(disposing)
					GC.SuppressFinalize(this);
				}
			}
		public void Dispose()
			{
			if(!disposed)
				Dispose(true);
			}
		/// <summary>
		/// Reached only when Dispose was never called, since Dispose(true) suppresses finalization.
		/// </summary>
		~ExtendedFdoCapability()
			{
			Dispose(false);
			}

		public virtual ArrayList ConditionTypes
			{
			get{ return this.conditionTypes;}
			}
		public virtual ArrayList SpatialOperations
			{
			get{ return this.spatialOperations;}
			}
		public virtual ArrayList DistanceOperations
			{
			get{ return this.distanceOperations;}
			}
		public virtual ArrayList ExpressionTypes
			{
			get{ return this.expressionType;}
			}
		public virtual ArrayList DefinedSpatialOperations
			{
			get{ return this.definedSpatialOperations;}
			}
		/// <summary>
		/// The live list; Dispose disposes whatever callers put into it, so items added here become
		/// owned by this object.
		/// </summary>
		public virtual ArrayList FunctionDefinitions
			{
			get{ return this.functionDefinitions;}
			}
		}
}
