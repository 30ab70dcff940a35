/*
 * Declares the main window's controls: a menu strip, a tool strip, a docking panel and several
 * context menus, plus fields for docked tool windows and simulation objects, and releases them on
 * disposal. Many menu items have tool strip buttons with matching names, such as Undo, Cut,
 * AlignLeft and Build. Apart from components, no field is initialised here, so each reference
 * starts as null. Dispose releases the designer container first and then lets the base form tear
 * down its own controls.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Host;
using Basic;
using JaldaLix;

using WeifenLuo.WinFormsUI;

namespace DorteRel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Top menu bar whose drop-down items are the ToolStripMenuItem fields below, such as the
        /// file, edit, format, view and help entries.
        /// </summary>
        private MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewMenuItem;
        /// <summary>
        /// Toolbar holding the ToolStripButton and ToolStripSeparator fields declared further down.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Docking host from the WeifenLuo library; the dockable windows referenced by the m_
        /// fields can be shown inside this panel.
        /// </summary>
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel1;
        private System.Windows.Forms.ToolStripMenuItem OpenMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UndoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RedoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SelectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FormatMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alignToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HorizontalAlignMenuItem;
        private System.Windows.Forms.ToolStripMenuItem VerticalAlignMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem leftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem centerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem topToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem middlesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bottomsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveForwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendBackwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton New;
        private System.Windows.Forms.ToolStripButton Open;
        private System.Windows.Forms.ToolStripButton Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Menu item name kept as it stands, with a non-ASCII prefix; renaming it means updating
        /// every place that refers to the field.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem 设置SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SetStartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CutMenuItem;
        private System.Windows.Forms.ToolStripButton Undo;
        private System.Windows.Forms.ToolStripButton Redo;
        private System.Windows.Forms.ToolStripButton Cut;
        private System.Windows.Forms.ToolStripButton Copy;
        private System.Windows.Forms.ToolStripButton Paste;
        private System.Windows.Forms.ToolStripButton Delete;
        private System.Windows.Forms.ToolStripButton SelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton AlignLeft;
        private System.Windows.Forms.ToolStripButton AlignCenter;
        private System.Windows.Forms.ToolStripButton AlignRight;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton AlignTop;
        private System.Windows.Forms.ToolStripButton AlignMiddle;
        private System.Windows.Forms.ToolStripButton AlignBottom;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton BringForward;
        private System.Windows.Forms.ToolStripButton SendBackward;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton HomePage;
        private System.Windows.Forms.ToolStripButton Help;
        /// <summary>
        /// First of the context menus; each ContextMenuStrip appears only when attached to a
        /// control and is separate from the main menu bar.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip MenuDriver;
        private System.Windows.Forms.ToolStripMenuItem VirtualMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OPCMenuItem;
        private System.Windows.Forms.ContextMenuStrip MenuDeviceNew;
        private System.Windows.Forms.ToolStripMenuItem MenuItemNewDevice;
        private System.Windows.Forms.ToolStripMenuItem MenuItemDeleteDriver;        
        /// <summary>
        /// Context menu whose items are named for adding and deleting entries.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip MenuGridRight;
        private System.Windows.Forms.ToolStripMenuItem MenuItemADD;
        private System.Windows.Forms.ToolStripMenuItem MenuItemDEL;
        private System.Windows.Forms.ContextMenuStrip MenuFormRight;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFormLook;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFormDel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNew;
        private System.Windows.Forms.ToolStripMenuItem MenuItemNew;
        private System.Windows.Forms.ContextMenuStrip contextMenuLook;
        private System.Windows.Forms.ToolStripMenuItem MenuItemLookUp;
        private System.Windows.Forms.ToolStripMenuItem MenuItemDeleteForm;
        private System.Windows.Forms.ToolStripMenuItem ResourceMenuItem;        
        private System.Windows.Forms.ToolStripMenuItem ToolBoxMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ControlBoxMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OutPutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PropertyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ActionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EventMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userStripMenuItem;        
        private System.Windows.Forms.ToolStripMenuItem AboutMenuItem;
        /// <summary>
        /// Build, run, stop and optimize buttons; the run and stop pair sits near the FBDTimer
        /// field, but no link between them is made in this part.
        /// </summary>
        private System.Windows.Forms.ToolStripButton Build;
        private System.Windows.Forms.ToolStripButton RunFBD;
        private System.Windows.Forms.ToolStripButton StopFBD;
        private System.Windows.Forms.ToolStripButton Optimize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Menu item name kept as it stands; its sub-items are named Build, Run, Stop and Optimize,
        /// the same names as the toolbar buttons above.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem 仿真MToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BuildToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RunToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem StopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OptimizeToolStripMenuItem;

        /// <summary>
        /// References to the dockable tool windows; as fields they are null until assigned, so code
        /// using them must check or assign first.
        /// </summary>
        private ToolBoxWindow m_toolWindow;
        private SolutionWindow m_soluWindow;
        private EditForm m_editWindow;
        private PropertyWindow m_propertyWindow;
        private ActionWindow m_actionWindow;
        private EventWindow m_eventWindow;
        private OutputWindow m_outputWindow;

        /// <summary>
        /// Separate window field whose type name differs from the FBDForm field below.
        /// </summary>
        private FBDWindow m_fbdWindow;

        private virtualForm DevForm;
        private FBDForm frmControl;
        /// <summary>
        /// Analyzer object of the JaldaLix or related imported types; its role is not shown in this
        /// part.
        /// </summary>
        private AccidenceAnalyzer express;
        /// <summary>
        /// Timer whose type is resolved from the imported namespaces; with System.Windows.Forms
        /// imported, a clash with another imported Timer would make the name ambiguous.
        /// </summary>
        private Timer FBDTimer;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from the finalizer, where other managed
            // objects may already be finalised, so the container is left alone.
            if (disposing && (components != null))
            {
                // Disposing the container disposes every component that was added to it, such as
                // the context menus if the designer registered them there.
                components.Dispose();
            }
            // The base call runs in both paths so the form's handle and child controls are
            // released even when components is null.
            base.Dispose(disposing);
        }
    }
}
