/*
 * Reads and writes the native publish attribute one field at a time, choosing each field by its
 * place in the record. There are eight texts at places 0 to 7, two dates stored as ticks at places
 * 0 and 1, and seven flags at places 0 to 6. Each getter checks the wrapper with true and each
 * setter with false; then a single native call works on the pointer, and GC.KeepAlive holds the
 * wrapper until that call returns. Flags 0, 1 and 4 are only read by these members.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of PublishProperties that read and write its native publish attribute
    /// (LcOaExPublishAttribute): its texts, its two dates and its flags, each by its place in the record.
    /// </summary>
    public partial class PublishProperties
    {
        private unsafe string GetTitle()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The title is text place 0. Each getter and its setter must use the same place, or
            // one would read a different field than the other writes.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 0);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetTitle(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Writes text place 0, the same place GetTitle reads.
            NativeMethods.PublishSetText(GetNativePtr(), 0, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetSubject()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The subject is text place 1.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 1);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetSubject(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 1, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetAuthor()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The author is text place 2.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 2);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetAuthor(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 2, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetPublisher()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The publisher is text place 3.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 3);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetPublisher(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 3, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetCopyright()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            string value = NativeMethods.PublishGetText(GetNativePtr(), 4);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetCopyright(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 4, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetPublishedFor()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Published-for is text place 5.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 5);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetPublishedFor(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 5, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetComments()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The comments are text place 6.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 6);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetComments(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 6, value);
            GC.KeepAlive(this);
        }

        private unsafe string GetKeywords()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The keywords are text place 7, the last text place.
            string value = NativeMethods.PublishGetText(GetNativePtr(), 7);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetKeywords(string value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetText(GetNativePtr(), 7, value);
            GC.KeepAlive(this);
        }

        private unsafe DateTime GetPublishDate()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The stored ticks become a DateTime with Kind Unspecified, since no kind is given.
            // For example, 0 ticks gives midnight on 1 January of year 1. A stored value outside
            // the DateTime range makes the constructor throw ArgumentOutOfRangeException.
            DateTime value = new DateTime(NativeMethods.PublishGetTicks(GetNativePtr(), 0));
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetPublishDate(DateTime value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Only Ticks is stored, so the Kind of the value is lost: a UTC time and a local time
            // with the same clock reading write the same number.
            NativeMethods.PublishSetTicks(GetNativePtr(), 0, value.Ticks);
            GC.KeepAlive(this);
        }

        private unsafe DateTime GetExpiryDate()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The expiry date is tick place 1. This getter reads it the same way whatever flag 0
            // holds.
            DateTime value = new DateTime(NativeMethods.PublishGetTicks(GetNativePtr(), 1));
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetExpiryDate(DateTime value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Writes tick place 1, the same place GetExpiryDate reads.
            NativeMethods.PublishSetTicks(GetNativePtr(), 1, value.Ticks);
            GC.KeepAlive(this);
        }

        private unsafe bool GetHasExpiryDate()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The has-expiry-date flag is flag place 0. Flag, text and tick places are separate
            // sequences that each start at 0.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 0);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe bool GetHasPassword()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The has-password flag is flag place 1.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 1);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe bool GetDisplayOnOpen()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The display-on-open flag is flag place 2, read and written here.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 2);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetDisplayOnOpen(bool value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetFlag(GetNativePtr(), 2, value);
            GC.KeepAlive(this);
        }

        private unsafe bool GetDisplayAtPassword()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The display-at-password flag is flag place 3.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 3);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetDisplayAtPassword(bool value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetFlag(GetNativePtr(), 3, value);
            GC.KeepAlive(this);
        }

        private unsafe bool GetHasBeenResaved()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The has-been-resaved flag is flag place 4.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 4);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe bool GetAllowResave()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The allow-resave flag is flag place 5.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 5);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetAllowResave(bool value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetFlag(GetNativePtr(), 5, value);
            GC.KeepAlive(this);
        }

        private unsafe bool GetEmbedDatabaseProperties()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The embed-database-properties flag is flag place 6, the last flag place.
            bool value = NativeMethods.PublishGetFlag(GetNativePtr(), 6);
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void SetEmbedDatabaseProperties(bool value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeMethods.PublishSetFlag(GetNativePtr(), 6, value);
            GC.KeepAlive(this);
        }
    }
}
