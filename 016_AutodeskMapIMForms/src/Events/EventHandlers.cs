/*
 * Declares the delegate signatures used by the forms library's events. Each one but
 * SimpleEventHandler follows the (sender, args) pattern, with an args type naming what the event
 * carries, such as record changes, checks, filters and moves, rendering stages, menus, toolbars,
 * tree nodes and web page loads. Handlers must match a delegate exactly, so changing a signature
 * breaks every subscriber.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Events;

public delegate void MenuItemClickEventHandler(object sender, MenuItemClickEventArgs e);

public delegate void MenusEventHandler(object sender, MenusEventArgs e);

public delegate void PictureComboBoxEventHandler(object sender, PictureComboBoxEventArgs e);

public delegate void PostRenderEventHandler(object sender, PostRenderEventArgs e);

public delegate void PreRenderEventHandler(object sender, PreRenderEventArgs e);

public delegate void PrintingHandler(object sender, PrintingEventArgs e);

public delegate void RecordCheckingEventHandler(object sender, RecordCheckingEventArgs e);

public delegate void RecordFilteringEventHandler(object sender, RecordFilteringEventArgs e);

public delegate void RecordModifyCancelEventHandler(object sender, RecordModifyCancelEventArgs e);

public delegate void RecordModifyEventHandler(object sender, RecordModifyEventArgs e);

public delegate void RecordMovedEventHandler(object sender, RecordMovedEventArgs e);

public delegate void RenderEventHandler(object sender, RenderEventArgs e);

public delegate void ShowMessageHandler(object sender, ShowMessageEventArgs e);

/// <summary>
/// This is the one delegate with no parameters, so its handlers learn neither who raised the event
/// nor any details.
/// </summary>
public delegate void SimpleEventHandler();

public delegate void ToolBarEventHandler(object sender, ToolBarEventArgs e);

public delegate void ToolBarsEventHandler(object sender, ToolBarsEventArgs e);

public delegate void TreeNodeEventHandler(object sender, TreeNodeEventArgs e);

/// <summary>
/// Takes the Events namespace's CancelEventArgs rather than a dedicated args type, the same type
/// IOptionPage uses for OnClosing and OnUnload.
/// </summary>
public delegate void UnloadEventHandler(object sender, CancelEventArgs e);

public delegate void WebEventHandler(object sender, WebEventArgs e);

public delegate void WebPageLoadEventHandler(object sender, WebPageLoadEventArgs e);
