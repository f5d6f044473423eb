/*
 * Command-context classes that carry a command's inputs from the caller to its handler: a parent
 * entity for new items, the markup's HREF, ID and geometry processor for takeoff tools (plus area,
 * perimeter and unit for area objects), old and new time rates, and items to redefine with their
 * new type. Each class sets its fields once in the constructor and exposes them only through
 * getters, so a context cannot change after it is built. A handler's OnCommand receives the base
 * CmdContext and casts it with `as`, so a context of the wrong type arrives there as null.
 */
using Autodesk.Takeoff.Common.Interfaces;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// This is the context passed to CreateTakeoffItemHandler when creating new Takeoff item
    /// </summary>
    public class CreateTakeoffItemContext : CmdContext
    {
        /// <summary>
        /// The entity the new item will be created under; the constructor stores it without a null
        /// check.
        /// </summary>
        ITakeoffEntity mParent;

        public CreateTakeoffItemContext(ITakeoffEntity parent)
        {
            mParent = parent;
        }

        public ITakeoffEntity Parent
        {
            get
            {
                return mParent;
            }
        }       
    }

    /// <summary>
    /// Shared base for takeoff tool contexts, holding the markup's HREF, markup ID and the geometry
    /// processor; CreateTakeoffAreaObjectContext below derives from it and adds the measured
    /// values.
    /// </summary>
    public abstract class TakeoffToolCmdContext : CmdContext
    {
        string mHref;
        int mMarkupID;
        IGeometryProcessor mGeometryProcessor;

        /// <summary>
        /// No argument is validated here, so an empty HREF, any markup ID or a null processor is
        /// passed on as given.
        /// </summary>
        public TakeoffToolCmdContext(string href, int markupID, IGeometryProcessor processor)
        {
            this.mHref = href;
            this.mMarkupID = markupID;
            this.mGeometryProcessor = processor;
        }

        public string HREF
        {
            get
            {
                return this.mHref;
            }
        }

        public int MarkupID
        {
            get
            {
                return this.mMarkupID;
            }
        }

        public IGeometryProcessor GeometryProcessor
        {
            get
            {
                return this.mGeometryProcessor;
            }
        }
    }

    /// <summary>
    /// This is the context passed to CreateTakeoffAreaObjectHandler when creating new Takeoff area object,
    /// Includes HREF, MardupID and area, perimeter info
    /// </summary>
    public class CreateTakeoffAreaObjectContext : TakeoffToolCmdContext
    {
        /// <summary>
        /// Area and perimeter are stored exactly as passed, with no conversion, so a reader must
        /// interpret them in the unit held by mUnitOfMeasure.
        /// </summary>
        double mArea;
        double mPerimeter;
        Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement mUnitOfMeasure;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unit">Current drawing unit</param>
        public CreateTakeoffAreaObjectContext(string href, int markupID, double area, double perimeter, Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement unit,IGeometryProcessor processor)
            : base(href,markupID,processor)
        {
            mArea = area;
            mPerimeter = perimeter;
            mUnitOfMeasure = unit;
        }

        public double Area
        {
            get
            {
                return mArea;
            }
        }

        public double Perimeter
        {
            get
            {
                return mPerimeter;
            }
        }

        public Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement UnitOfMeasure
        {
            get
            {
                return mUnitOfMeasure;
            }
        }
    }

    /// <summary>
    /// The context used to perform the workflow properties modification command.
    /// </summary>
    class TimeRateModifyContext : CmdContext
    {
        /// <summary>
        /// The new rates and the previous rates are kept side by side, so one context carries
        /// enough to apply either set.
        /// </summary>
        double mHoursPerDay;
        double mDaysPerWeek;
        double mWeeksPerMonth;

        double mOldHoursPerDay;
        double mOldDaysPerWeek;
        double mOldWeeksPerMonth;

        /// <summary>
        /// All six arguments are doubles, the three new rates first and then the three old ones, so
        /// swapping an argument compiles cleanly and silently mixes the values.
        /// </summary>
        public TimeRateModifyContext(double hoursPerDay, double daysPerWeek, 
            double weeksPerMonth, double oldHoursPerDay,
            double oldDaysPerWeek, double oldWeeksPerMonth)
        {
            this.mHoursPerDay = hoursPerDay;
            this.mDaysPerWeek = daysPerWeek;
            this.mWeeksPerMonth = weeksPerMonth;
            this.mOldHoursPerDay = oldHoursPerDay;
            this.mOldDaysPerWeek = oldDaysPerWeek;
            this.mOldWeeksPerMonth = oldWeeksPerMonth;
        }

        public double HoursPerDay
        {
            get
            {
                return this.mHoursPerDay;
            }
        }

        public double DaysPerWeek
        {
            get
            {
                return this.mDaysPerWeek;
            }
        }

        public double WeeksPerMonth
        {
            get
            {
                return this.mWeeksPerMonth;
            }
        }

        public double OldHoursPerDay
        {
            get
            {
                return this.mOldHoursPerDay;
            }
        }

        public double OldDaysPerWeek
        {
            get
            {
                return this.mOldDaysPerWeek;
            }
        }

        public double OldWeeksPerMonth
        {
            get
            {
                return this.mOldWeeksPerMonth;
            }
        }
    }

    public class RedefineItemContext : CmdContext
    {
        ReadOnlyCollection<ITakeoffItem> mItems;
        /// <summary>
        /// The entity type the source items are to take, exposed as NewType.
        /// </summary>
        TakeoffEntityType mItemtype;

        /// <summary>
        /// SrcItems is kept by reference; a ReadOnlyCollection wraps its list, so later changes to
        /// the underlying list show through this context.
        /// </summary>
        public RedefineItemContext(ReadOnlyCollection<ITakeoffItem> SrcItems,TakeoffEntityType ITemType)
        {
            this.mItems = SrcItems;
            this.mItemtype = ITemType;
        }

        public ReadOnlyCollection<ITakeoffItem> SrcItems
        {
            get{ return this.mItems; }
        }

        public TakeoffEntityType NewType
        {
            get { return this.mItemtype; }
        }
    }
}
