/*
 * Checks the feature factory, the digitize member of each class type, the native entity checkers
 * and two exception messages against a stub drawing, a stub error collector and the internal null
 * map logic. FeatureFactory keeps one factory per drawing, hands out one handler at a time and
 * drops the factory once the map logics that asked for it have deregistered. NativeEntityFactory
 * gives a checker per entity kind, which rejects unsuitable class types by writing to the
 * collector.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.FeatureHandling;
using Autodesk.Map.IM.Map.NativeEntityChecker;
using Xunit;
using NativeType = Autodesk.Map.IM.Map.MapInterface.NativeEntity.NativeGeometryType;

public class MapImplTests
{
    /// <summary>The drawing the CAD host hands in; nothing of it is called by these jobs.</summary>
    private sealed class HostMap : MapInterface
    {
        public override ImplementedMask ImplementedMembers => ImplementedMask.None;
        public override string DisplayName => "drawing";
        public override bool CanWrite => false;
    }

    /// <summary>Collects what the checkers report, as the error messages form does.</summary>
    private sealed class Messages : IErrorMessagesForm
    {
        /// <summary>
        /// Only entity-type rejections are recorded, as "nativeType classType"; other checks'
        /// messages are dropped.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        public void AddMessage(string message) => Lines.Add(message);
        public void AddNotValidEntityTypeMessage(NativeType nativeType, FeatureClassType classType) => Lines.Add(nativeType + " " + classType);
        public void AddNotValidAttributeTypeMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName) { }
        public void AddNotSufficientAttributeLengthMessage(string attributeName, int realLength, int desiredLength) { }
        public void AddNotSufficientAttributePrecisionMessage(string attributeName, int realPrecision, int desiredPrecision) { }
        public void AddNotValidObjectDataTypeMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName) { }
        public void AddNotValidObjectDataValueMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName, string stringValue) { }
        public void ShowErrorMessages() { }
        public void ShowErrorMessages(bool unique) { }
        public void Dispose() { }
    }

    // The map logic the program gets when no provider serves the context (129's own null logic).
    private static MapLogic NewMapLogic() =>
        (MapLogic)Activator.CreateInstance(typeof(MapLogic).Assembly.GetType("Autodesk.Map.IM.Map.NullMapLogic"), nonPublic: true);

    [Fact]
    public void EachDrawingHasOneFactoryThatRunsOneHandlerAtATime()
    {
        var map = new HostMap();
        var factory = FeatureFactory.GetFactory(NewMapLogic(), map);
        // Different logics on one drawing get the same factory; a new drawing gets its own.
        Assert.Same(factory, FeatureFactory.GetFactory(NewMapLogic(), map));
        Assert.NotSame(factory, FeatureFactory.GetFactory(NewMapLogic(), new HostMap()));

        var handler = factory.Create(FeatureClassType.LineString);
        // Create marks the factory busy until the handler is disposed; a second Create meanwhile
        // throws InvalidOperationException.
        Assert.True(factory.IsBusy);
        Assert.Throws<InvalidOperationException>(() => factory.Create(FeatureClassType.Point));
        handler.Dispose();
        Assert.False(factory.IsBusy);
        factory.Create(FeatureClassType.Point).Dispose();
    }

    [Theory]
    [InlineData(FeatureClassType.Point, MapLogic.Members.DigitizePoint)]
    [InlineData(FeatureClassType.Basic, MapLogic.Members.DigitizePoint)]
    [InlineData(FeatureClassType.Label, MapLogic.Members.DigitizePoint)]
    [InlineData(FeatureClassType.LineString, MapLogic.Members.DigitizeLineString)]
    [InlineData(FeatureClassType.Polygon, MapLogic.Members.DigitizePolygon)]
    [InlineData(FeatureClassType.CompoundLineString, MapLogic.Members.None)]
    [InlineData(FeatureClassType.CompoundPolygon, MapLogic.Members.None)]
    [InlineData(FeatureClassType.Collection, MapLogic.Members.None)]
    public void TheClassTypeChoosesTheDigitizingMember(FeatureClassType type, MapLogic.Members member)
    {
        var factory = FeatureFactory.GetFactory(NewMapLogic(), new HostMap());
        using (var handler = factory.Create(type))
        {
            Assert.Equal(member, handler.GetDigitizeMember());
        }
    }

    [Fact]
    public void AClassTypeWithoutGeometryGetsNoHandlerAndLeavesTheFactoryFree()
    {
        var factory = FeatureFactory.GetFactory(NewMapLogic(), new HostMap());
        // Attribute classes have no geometry, so Create returns null and leaves the factory free.
        Assert.Null(factory.Create(FeatureClassType.Attribute));
        Assert.False(factory.IsBusy);
    }

    [Fact]
    public void TheFactoryIsDroppedWhenItsLastMapLogicDeregisters()
    {
        var map = new HostMap();
        MapLogic first = NewMapLogic(), second = NewMapLogic();
        var factory = FeatureFactory.GetFactory(first, map);
        FeatureFactory.GetFactory(second, map);

        // Trace: both logics asked for the factory, so after first deregisters, second keeps it
        // and the same factory comes back; once first, which asked again, and second have both
        // deregistered, GetFactory builds a new one.
        FeatureFactory.Deregister(first, map);
        Assert.Same(factory, FeatureFactory.GetFactory(first, map));
        FeatureFactory.Deregister(first, map);
        FeatureFactory.Deregister(second, map);
        Assert.NotSame(factory, FeatureFactory.GetFactory(first, map));

        // A null map logic and a null drawing are both rejected with ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => FeatureFactory.GetFactory(null, map));
        Assert.Throws<ArgumentNullException>(() => FeatureFactory.Deregister(first, null));
    }

    [Theory]
    [InlineData(NativeType.Point, FeatureClassType.Basic, true)]
    [InlineData(NativeType.Point, FeatureClassType.LineString, false)]
    [InlineData(NativeType.Line, FeatureClassType.LineString, true)]
    [InlineData(NativeType.Line, FeatureClassType.Polygon, false)]
    [InlineData(NativeType.Arc, FeatureClassType.Collection, true)]
    [InlineData(NativeType.Arc, FeatureClassType.Point, false)]
    [InlineData(NativeType.Circle, FeatureClassType.Polygon, true)]
    [InlineData(NativeType.LWPolyline, FeatureClassType.Label, false)]
    [InlineData(NativeType.MPolygon, FeatureClassType.Polygon, true)]
    [InlineData(NativeType.MPolygon, FeatureClassType.LineString, false)]
    public void ADrawingEntityGoesOnlyIntoClassesOfItsKind(NativeType nativeType, FeatureClassType classType, bool accepted)
    {
        var entity = new MapInterface.NativeEntity(nativeType, 1, 0, 0, null, null, null, null, null);
        // messages goes by ref, so it is held as the interface; the cast below expects the checker
        // to leave the same collector in place.
        IErrorMessagesForm messages = new Messages();

        Assert.Equal(accepted, NativeEntityFactory.Create(nativeType).CheckFeatureClassType(entity, classType, ref messages));
        // An accepted pairing adds nothing; a rejection adds exactly one line naming both types.
        Assert.Equal(accepted ? new string[0] : new[] { nativeType + " " + classType }, ((Messages)messages).Lines);
    }

    [Fact]
    public void AnEntityKindWithoutCheckerGetsNone()
    {
        // Spline has no checker, so the factory returns null rather than throwing.
        Assert.Null(NativeEntityFactory.Create(NativeType.Spline));
    }

    [Fact]
    public void ExceptionsNameTheFailingCallFromThePartsResources()
    {
        // The message is a fixed sentence with the member name filled in; for
        // GraphicConnectionException only the name's presence is checked.
        Assert.Equal("The call of the member DigitizePoint is not valid in the current context.",
            new NotValidInCurrentContextException("DigitizePoint").Message);
        Assert.Contains("GetPoint", new GraphicConnectionException("GetPoint").Message);
    }
}
