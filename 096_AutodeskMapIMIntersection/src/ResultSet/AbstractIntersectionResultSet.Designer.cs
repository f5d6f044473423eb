namespace Autodesk.Map.IM.Intersection.ResultSet{
    /// <summary>
    /// 交线集合抽象类。
    /// </summary>
    internal abstract class AbstractIntersectionResultSet
    {
        /// <summary>
        /// 获取交线结果集的结果图形。
        /// </summary>
        public abstract Graphic.Geometry ResultGeom
        {
            get;
        }

        /// <summary>
        /// 交线属性。
        /// </summary>
        protected IResultAttribute attribute = new NullResultAttribute();
        /// <summary>
        /// 结果图形。
        /// </summary>
        protected Graphic.Geometry resultGeom;

        /// <summary>
        /// 获取交线属性对象。
        /// </summary>
        public IResultAttribute Attribute
        {
            get
            {
                return this.attribute;
            }
        }

        /// <summary>
        /// 获取属性数据是否可以存储到数据库中。
        /// </summary>
        public virtual bool CanBeStored
        {
            get
            {
                return true;
            }
        }
    }
}
