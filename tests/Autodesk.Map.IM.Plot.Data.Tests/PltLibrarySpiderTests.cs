/*
 * Builds a small plot library from RealProxy fakes and walks it with PltLibrarySpider, using one
 * filter for groups and one for plots and templates. The first test checks the visit order and
 * which subtrees and items were refused. The second checks that the plain filters also take
 * inactive items, and that the plot group filter leaves out template groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    public class PltLibrarySpiderTests
    {
        // A library item that answers only what the walk asks: its name, Active and its children.
        private sealed class Item<T> : RealProxy where T : class, IPlotLibraryItem
        {
            /// <summary>
            /// These three fields are all the state an item has; they are set once in the
            /// constructor.
            /// </summary>
            private readonly string name;
            private readonly bool active;
            private readonly List<IPlotLibraryItem> children;

            /// <summary>
            /// Passing typeof(T) lets the transparent proxy be cast to the library interface T.
            /// </summary>
            private Item(string name, bool active, IPlotLibraryItem[] children) : base(typeof(T))
            {
                this.name = name;
                this.active = active;
                this.children = children.ToList();
            }

            /// <summary>
            /// Returns the transparent proxy, so every member access on the result goes through
            /// Invoke.
            /// </summary>
            public static T Make(string name, bool active, params IPlotLibraryItem[] children)
            {
                return (T)new Item<T>(name, active, children).GetTransparentProxy();
            }

            /// <summary>
            /// Any member not listed below throws NotSupportedException, so the test fails if the
            /// walk asks an item for anything else.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "get_Name": result = name; break;
                    case "get_Active": result = active; break;
                    // HasChildren follows from the child count, so a leaf has an empty list.
                    case "get_HasChildren": result = children.Count > 0; break;
                    case "get_Children": result = children; break;
                    case "ToString": result = name; break;
                    default: throw new System.NotSupportedException(call.MethodName);
                }
                // Returns the result with no out arguments.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The tree is library, with streets (main street, inactive old, templates holding A3),
        /// inactive archive (archived) and overview; the out parameters give the two inactive items
        /// so the tests can compare them by reference.
        /// </summary>
        private static IPlotLibraryGroup Library(out IPlotLibraryItem inactiveGroup, out IPlotLibraryItem inactivePlot)
        {
            inactivePlot = Item<IPlot>.Make("old", false);
            inactiveGroup = Item<IPlotGroup>.Make("archive", false, Item<IPlot>.Make("archived", true));
            var templates = Item<IPlotTemplateGroup>.Make("templates", true, Item<IPlotTemplate>.Make("A3", true));
            var streets = Item<IPlotGroup>.Make("streets", true, Item<IPlot>.Make("main street", true), inactivePlot, templates);
            return Item<IPlotGroup>.Make("library", true, streets, inactiveGroup, Item<IPlot>.Make("overview", true));
        }

        [Fact]
        public void The_walk_collects_groups_before_their_plots_and_skips_what_the_filters_refuse()
        {
            var library = Library(out var inactiveGroup, out var inactivePlot);

            // RecordSkipped makes the spider keep the subtrees and items that the filters refuse.
            var spider = new PltLibrarySpider(library, new PltDefaultFilter(PltDefaultFilter.ActiveLibraryGroups), new PltDefaultFilter(PltDefaultFilter.ActivePlotsTemplates)) { RecordSkipped = true };
            var names = spider.GoSpidering().Select(i => i.Name).ToArray();

            // The root is not in the result. Each group comes before its children. The inactive
            // plot old is left out, and archived is never reached because its group archive is
            // refused.
            Assert.Equal(new[] { "streets", "main street", "templates", "A3", "overview" }, names);
            // Exactly one subtree is refused, the inactive archive group, and exactly one item,
            // old.
            Assert.Same(inactiveGroup, Assert.Single(spider.SkippedSubtrees));
            Assert.Same(inactivePlot, Assert.Single(spider.SkippedItems));
        }

        [Fact]
        public void The_plain_filters_take_inactive_items_too_and_only_plot_groups_pass_the_plot_group_filter()
        {
            var library = Library(out _, out _);

            var all = new PltLibrarySpider(library, PltDefaultFilter.LibraryGroups, PltDefaultFilter.PlotsTemplates).GoSpidering();
            // 8 counts every item below the root: streets, main street, old, templates, A3,
            // archive, archived and overview.
            Assert.Equal(8, all.Count);

            var plotGroupsOnly = new PltLibrarySpider(library, PltDefaultFilter.PlotGroups, PltDefaultFilter.PlotsTemplates);
            var names = plotGroupsOnly.GoSpidering().Select(i => i.Name).ToArray();
            // The template group is refused by the plot group filter, so A3 beneath it is never
            // visited.
            Assert.DoesNotContain("templates", names);
            Assert.DoesNotContain("A3", names);
            // RecordSkipped is not set here, and the skipped list stays empty even though
            // templates was refused.
            Assert.Empty(plotGroupsOnly.SkippedSubtrees);
        }
    }
}
