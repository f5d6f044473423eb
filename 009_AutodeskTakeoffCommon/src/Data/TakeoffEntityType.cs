namespace Autodesk.Takeoff.Common.Data
{
    //////////////////This EntityType is for Items only. It is just conceptually similar and complementary to the 
    /////////////////ItemType. ItemType is Count, Linear and Area.  No volume items now.

    //Alwasy add a new TakeoffEntityType as a higher number than the number above,
    //so we won't affect the data stored int database and current 
    //Apex/AEC/Astra applications.
    public enum TakeoffEntityType
    {
        /// <summary>
        /// None and Undefined are separate values, so zero is not the undefined marker here.
        /// </summary>
        None = 0,
        Undefined = 1,
        Count = 2,
        Linear = 3,
        Area = 4,
        /// <summary>
        /// Volume exists here although the comment above says there are no volume items.
        /// </summary>
        Volume = 5,
        Note = 6,
        /// <summary>
        /// Assembly and hole items, which the item cost page keeps without quantity and unit lists;
        /// nothing in this version makes such items.
        /// </summary>
        Assembly = 7,
        Hole = 8
    }
}
