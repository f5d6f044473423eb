/*
 * Checks that CadThreadUtil.SetThreadSpec, given an empty thread type, a designation and a new
 * class, replaces a standard thread's info. It does so by asking the part's thread features for
 * new info built from the current type, the given designation and the new class. Host objects here
 * are built from handlers that answer each member by its name, and any other member throws
 * NotSupportedException. The test therefore also fails if SetThreadSpec reaches a member not
 * listed.
 */
using System;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// A thread's type, designation and class set through the rule API's thread helper.
    /// </summary>
    public class ThreadSpecTests
    {
        [Fact]
        public void NewClassIsSetWhenTheDesignationStaysTheSame()
        {
            // Info builds thread info with fixed type and designation and the class passed in.
            StandardThreadInfo Info(string threadClass) => HostObject.Create<StandardThreadInfo>((name, args) =>
                name == "get_ThreadType" ? "ANSI Unified Screw Threads" : name == "get_ThreadDesignation" ? "1/4-20 UNC"
                : name == "get_Class" ? threadClass : name == "get_Internal" || name == "get_RightHanded" ? (object)true
                : throw new NotSupportedException(name));
            var created = new string[1];
            var threadFeatures = HostObject.Create<ThreadFeatures>((name, args) =>
            {
                if (name != "CreateStandardThreadInfo") throw new NotSupportedException(name);
                // Arguments 2, 3 and 4 are joined with spaces. The assertion below expects them to
                // be type, designation and class, in that order.
                created[0] = (string)args[2] + " " + args[3] + " " + args[4];
                return Info((string)args[4]);
            });
            var features = HostObject.Create<PartFeatures>((name, args) =>
                name == "get_ThreadFeatures" ? threadFeatures : throw new NotSupportedException(name));
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_Features" ? features : throw new NotSupportedException(name));
            ThreadInfo info = Info("2B");
            var thread = HostObject.Create<ThreadFeature>((name, args) =>
            {
                switch (name)
                {
                    case "get_ThreadInfoType": return ThreadInfoTypeEnum.kStandardThreadInfo;
                    case "get_ThreadInfo": return info;
                    // Assigning the thread info replaces the captured info, so the last assertion
                    // reads what SetThreadSpec stored.
                    case "set_ThreadInfo": info = (ThreadInfo)args[0]; return null;
                    case "get_Parent": return definition;
                    default: throw new NotSupportedException(name);
                }
            });

            // The empty type argument is expected to keep the existing type, "ANSI Unified Screw
            // Threads", read from the current info.
            CadThreadUtil.SetThreadSpec(thread, "", "1/4-20 UNC", "3B");

            Assert.Equal("ANSI Unified Screw Threads 1/4-20 UNC 3B", created[0]);
            Assert.Equal("3B", ((StandardThreadInfo)info).Class);
        }
    }
}
