/*
 * Exercises the exception library. It covers IMException messages and numbers taken from a type or
 * from server details, and database exceptions with the response flags parsed from their text. It
 * also covers the Assure checks, Response flag handling, and how CanHandleException merges results
 * across wrapped and sibling exceptions. The format providers used for extra info are covered as
 * well. One inner exception is shared by all tests, and the culture test restores the thread's
 * culture when it ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception.FormatProviders;
using Xunit;

namespace Autodesk.Map.IM.Exception.Tests
{
    public class ExceptionTests
    {
        /// <summary>
        /// The database exceptions put this message after their own text, as in "Database out of
        /// memory: ORA-04031".
        /// </summary>
        private static readonly System.Exception Inner = new System.Exception("ORA-04031");

        [Fact]
        public void TheTypeGivesTheNumberAndTheTextWithItsParameters()
        {
            var ex = new IMException(IMExceptionType.MathRadiusTooSmall, "2.5");

            Assert.Equal("Math radius too small: at least 2.5", ex.Message);
            Assert.Equal((long)IMExceptionType.MathRadiusTooSmall, ex.Number);
            // A type value with no entry falls back to the generic text. The numeric constructor
            // keeps the number it is given.
            Assert.Equal("Unknown error", new IMException((IMExceptionType)int.MaxValue).Message);
            Assert.Equal(18, new IMException(18, "Layer missing").Number);
        }

        [Fact]
        public void AServerMessageReplacesTheTypeText()
        {
            var ex = new IMException(IMExceptionType.MathRadiusTooSmall);
            // The server details replace the message, which becomes the format filled with PIPE
            // and anna. They also set the number to 20001 and the type to UndefinedError.
            ex.SetJavaExceptionDetails(IMExceptionCaller.Server, 20001, "Table {0} is locked by {1}", new[] { "PIPE", "anna" }, 0);

            Assert.Equal("Table PIPE is locked by anna", ex.Message);
            Assert.Equal(20001, ex.Number);
            Assert.Equal(IMExceptionType.UndefinedError, ex.Type);
        }

        [Fact]
        public void DatabaseMessagesNameWhatFailedAndCarryTheirResponseFlags()
        {
            Assert.Equal("Database out of memory: ORA-04031", new DatabaseOutOfMemoryException(Inner, null).Message);
            // A null inner exception is refused by these constructors.
            Assert.Throws<ArgumentNullException>(() => new DatabaseOutOfMemoryException(null, null));
            Assert.Throws<ArgumentNullException>(() => new FeatureHasChildrenException((System.Exception)null));

            // The text between the two markers lists flags separated by "|". Lower-case
            // closeworkspace still yields CloseWorkspace, and the unknown Bogus adds no flag. The
            // message keeps only the text after the last "!".
            var flagged = new DatabaseOutOfMemoryException("!RESPONSE!closeworkspace|Bogus!Tablespace full", Inner, null);
            Assert.Equal("Tablespace full", flagged.Message);
            Assert.Equal(Response.CloseWorkspace, flagged.ResponseFlags);
        }

        [Fact]
        public void AssureThrowsOnlyWhenTheCheckFails()
        {
            // Checks that hold must not throw: a true condition, and two nulls compared for
            // equality.
            Assure.True(true, "never {0}");
            Assure.Equals((object)null, (object)null);

            // A failing check throws AssertionException, and its message wraps the check's own
            // text. That text is either generated ("Integers not equal: 3, 4.") or formatted from
            // the given format and arguments.
            Assert.Equal("Internal error: Assertion failed: 'Integers not equal: 3, 4.'", Assert.Throws<AssertionException>(() => Assure.Equals(3, 4)).Message);
            Assert.Equal("Internal error: Assertion failed: 'Row 7 missing'", Assert.Throws<AssertionException>(() => Assure.NotNull(null, "Row {0} missing", 7)).Message);
            Assert.Throws<AssertionException>(() => Assure.Equals(null, "x"));
            Assert.Throws<AssertionException>(() => Assure.NotEquals((object)null, (object)null));
        }

        [Fact]
        public void DatabaseFailuresAbortTheActionAndLostConnectionsLogTheUserOut()
        {
            // A wrapped database failure is seen through the BackgroundThreadException. It asks
            // for AbortAction, with the resource text as its message.
            var abort = new BackgroundThreadException(new FeatureHasChildrenException(Inner)).CanHandleException();
            Assert.Equal(Response.AbortAction, abort.Response);
            Assert.Equal("Message feature has children", abort.GetMessageFor(Response.AbortAction));

            var flagged = new DatabaseOutOfMemoryException("!RESPONSE!CloseWorkspace!Tablespace full", Inner, null).CanHandleException();
            Assert.Equal(Response.CloseWorkspace, flagged.Response);
            // An exception the library does not know asks for no response.
            Assert.Equal(Response.None, new InvalidOperationException().CanHandleException().Response);

            // The custom handler adds AbortAction with its own message. Combined with the two
            // siblings, the result holds both flags, and the message kept for AbortAction is the
            // handler's.
            CanHandleException mine = (ex, result) => result.MergeWith(Response.AbortAction, "mine");
            var siblings = new System.Exception[] { new FeatureHasChildrenException(Inner), new NotLoggedOnException(Inner, "") }.CanHandleException(mine, null);
            Assert.Equal(Response.AbortAction | Response.LogoutUser, siblings.Response);
            Assert.Equal("mine", siblings.GetMessageFor(Response.AbortAction));

            // An empty array and an array holding null are both refused.
            Assert.Throws<ArgumentException>(() => new System.Exception[0].CanHandleException(null, null));
            Assert.Throws<ArgumentException>(() => new System.Exception[] { null }.CanHandleException(null, null));
        }

        [Fact]
        public void MergingAResultKeepsTheFlagsThatCarryNoMessage()
        {
            // A flag merged with a null message is still set. Merging a result into an empty one
            // carries over every flag, with or without a message, and keeps the messages that
            // exist.
            var flagsOnly = new CanHandleExceptionResult();
            flagsOnly.MergeWith(Response.AbortAction, (string)null);
            var mixed = new CanHandleExceptionResult();
            mixed.MergeWith(Response.AbortAction, "abort");
            mixed.MergeWith(Response.LogoutUser, (string)null);

            var first = new CanHandleExceptionResult();
            first.MergeWith(flagsOnly);
            var second = new CanHandleExceptionResult();
            second.MergeWith(mixed);

            Assert.Equal(Response.AbortAction, first.Response);
            Assert.Equal(Response.AbortAction | Response.LogoutUser, second.Response);
            Assert.Equal("abort", second.GetMessageFor(Response.AbortAction));
        }

        [Fact]
        public void DatabaseOperationFailuresAreFoundBehindWrappers()
        {
            // The collection initializer adds an index paired with a failure. With a single
            // database failure inside, the bulk exception counts as a database operation, even
            // behind a TargetInvocationException, and takes that failure's message.
            var bulk = new BulkStatementFailedException(Inner) { new KeyValuePair<int, System.Exception>(3, new FeatureHasChildrenException(Inner)) };

            Assert.True(IndustryModelException.IsDatabaseOperationException(new TargetInvocationException(bulk)));
            Assert.Equal("Message feature has children", bulk.Message);
            // Once a failure that is not a database error is added, the bulk exception no longer
            // counts.
            bulk.Add(new KeyValuePair<int, System.Exception>(4, new InvalidOperationException()));
            Assert.False(IndustryModelException.IsDatabaseOperationException(bulk));
        }

        [Fact]
        public void ResponsesSplitIntoFlagsAndNoneCannotBeTested()
        {
            // Split returns AbortAction before LogoutUser, whatever order they were combined in.
            Assert.Equal(new[] { Response.AbortAction, Response.LogoutUser }, (Response.LogoutUser | Response.AbortAction).Split());
            Assert.True((Response.AbortAction | Response.LogoutUser).Test(Response.LogoutUser));
            // Testing for None throws instead of returning a result.
            Assert.Throws<ArgumentOutOfRangeException>(() => Response.AbortAction.Test(Response.None));
        }

        [Fact]
        public void MessagePropertyFindsTheResourceBehindAThrownMessage()
        {
            IMException matched = Catch(() => throw new IMException(IMExceptionType.MathRadiusTooSmall, "2.5"));
            IMException unmatched = Catch(() => throw new IMException(18, "Layer missing"));

            // The format provider comes from the attribute on MessageProperty. It renders the
            // property as the full name of the resource behind the message.
            var provider = typeof(IndustryModelException).GetProperty(nameof(IndustryModelException.MessageProperty))
                .GetCustomAttribute<IndustryModelExceptionExtraInfoAttribute>().FormatProvider;
            Assert.Equal("Autodesk.Map.IM.Exception.Properties.Resources.MathRadiusTooSmall", string.Format(provider, "{0}", matched.MessageProperty));
            // An exception built from a bare number and text has no resource, so its property is
            // null.
            Assert.Null(unmatched.MessageProperty);
        }

        [Fact]
        public void ExtraInfoIsFormattedInvariantlyWithListsPairsAndMembers()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // In de-DE the decimal separator is a comma, so "1.5" in the output shows the provider
            // formats invariantly. A null value prints as nothing after "=".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var provider = new DefaultFormatProvider();
                Assert.Equal("a=1.5;b=", string.Format(provider, "{0}", new Dictionary<string, object> { { "a", 1.5 }, { "b", null } }));
                Assert.Equal("abc", string.Format(provider, "{0}", "abc"));
                // A method is rendered as its declaring type's full name, its name, and its
                // parameter types and names.
                Assert.Equal("Autodesk.Map.IM.Exception.Assure.Fail(String message, Object[] parameters)",
                    string.Format(provider, "{0}", typeof(Assure).GetMethod("Fail", new[] { typeof(string), typeof(object[]) })));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Returns the IMException that the action throws, or null if the action completes. Any
        /// other exception type propagates out of the helper.
        /// </summary>
        private static IMException Catch(Action action)
        {
            try
            {
                action();
            }
            catch (IMException e)
            {
                return e;
            }
            return null;
        }
    }
}
