/*
 * Tests the read-only schema views VectorReader and GroupReader. They are built over VectorField
 * and GroupField wrappers and a ReadAccessor at given addresses, all with external ownership.
 * Through the generic and non-generic list interfaces, writes such as Add, Clear and setting an
 * element throw NotSupportedException. Lookups of a value of the wrong type report that it is
 * absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Schema;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class SchemaAccessTests
    {
        /// <summary>
        /// Fills a NativeHandleInit by hand with external ownership and no source, passes it to the
        /// factory and casts the result to T.
        /// </summary>
        private static unsafe T Wrap<T>(Func<NativeHandleInit, NativeHandle> factory, long address) where T : NativeHandle
        {
            NativeHandleInit init;
            init.NativePtr = (void*)address;
            init.Ownership = NativeHandleOwnership.eEXTERNAL;
            init.Source = null;
            return (T)factory(init);
        }

        private static VectorField Vector()
        {
            // InternalFactory takes the init by ref, so the lambda passes its own parameter i.
            return Wrap<VectorField>(i => VectorField.InternalFactory(ref i), 0x40);
        }

        [Fact]
        public void AVectorReaderRefusesEveryWriteAndAnEmptyVectorHasNoIndex()
        {
            var reader = new VectorReader<int>(Vector(), ReadAccessor.InternalCreator((IntPtr)0x80, NativeHandleOwnership.eEXTERNAL, null));
            IList<int> list = reader;

            Assert.True(list.IsReadOnly);
            Assert.Equal(0, list.Count);
            Assert.Throws<NotSupportedException>(() => list.Add(1));
            Assert.Throws<NotSupportedException>(() => list.Clear());
            Assert.Throws<NotSupportedException>(() => reader[0] = 1);
            // On an empty vector, RemoveAt(0) is refused as out of range rather than with
            // NotSupportedException.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((IList)reader).RemoveAt(0));
            // IndexOf returns -1 for a value that is not present.
            Assert.Equal(-1, list.IndexOf(3));
        }

        [Fact]
        public void AValueOfAnotherTypeIsNeverInTheListAndRemovingItDoesNothing()
        {
            IList reader = new VectorReader<int>(Vector(), ReadAccessor.InternalCreator((IntPtr)0x80, NativeHandleOwnership.eEXTERNAL, null));

            // A string can never match an int element, so the non-generic IndexOf gives -1,
            // Contains gives false and Remove returns without throwing. Add of a string, however,
            // throws InvalidCastException.
            Assert.Equal(-1, reader.IndexOf("text"));
            Assert.False(reader.Contains("text"));
            reader.Remove("text");
            Assert.Throws<InvalidCastException>(() => reader.Add("text"));
        }

        [Fact]
        public void TwoTextVectorsWithTheSameValuesAreStructurallyEqual()
        {
            IStructuralEquatable first = new VectorReader<string>(Vector(), ReadAccessor.InternalCreator((IntPtr)0x80, NativeHandleOwnership.eEXTERNAL, null));
            var second = new VectorReader<string>(Vector(), ReadAccessor.InternalCreator((IntPtr)0x80, NativeHandleOwnership.eEXTERNAL, null));

            // Two readers over the same field and accessor compare equal under the structural
            // equality comparer.
            Assert.True(first.Equals(second, StructuralComparisons.StructuralEqualityComparer));
        }

        [Fact]
        public void AGroupReaderRefusesToSetAProperty()
        {
            var group = Wrap<GroupField>(i => GroupField.InternalFactory(ref i), 0x40);
            IHasDynamicProperties reader = new GroupReader(group, ReadAccessor.InternalCreator((IntPtr)0x80, NativeHandleOwnership.eEXTERNAL, null));

            // Through IHasDynamicProperties, GroupReader refuses SetProperty with
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => reader.SetProperty("Name", "x"));
        }
    }
}
