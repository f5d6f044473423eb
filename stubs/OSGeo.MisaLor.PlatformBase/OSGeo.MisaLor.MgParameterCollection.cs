// Stand-in for the map platform's SQL parameters (OSGeo.MisaLor.MgParameterCollection,
// MgParameter, MgParameterDirection): named property values with their direction.
using System.Collections.Generic;

namespace OSGeo.MisaLor
{
    public static partial class MgParameterDirection
    {
        public const int Input = 0;
        public const int InputOutput = 1;
        public const int Output = 2;
        public const int ReturnValue = 3;
    }

    public partial class MgParameter : MgDisposable
    {
        public MgParameter(MgNullableProperty property)
        {
            Property = property;
            Direction = MgParameterDirection.Input;
        }

        public MgParameter(MgNullableProperty property, int direction)
        {
            Property = property;
            Direction = direction;
        }

        public MgNullableProperty Property { get; set; }

        public int Direction { get; set; }

        public MgNullableProperty GetProperty() => Property;

        public string GetName() => Property?.Name;

        public int GetDirection() => Direction;

        public void SetDirection(int direction) => Direction = direction;
    }

    public partial class MgParameterCollection : MgDisposable
    {
        private readonly List<MgParameter> items = new List<MgParameter>();

        public void Add(MgParameter parameter) => items.Add(parameter);

        public int GetCount() => items.Count;

        public MgParameter GetItem(int index) => items[index];

        public MgParameter GetItem(string name) => items.Find(p => p.Property != null && p.Property.Name == name);
    }
}
