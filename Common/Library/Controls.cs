// The screens' standard controls: the WinForms controls with the bindings that the designer edits
// and the runtime reads (variable names for text, position, size, visibility and fill colour, and
// the click and double-click event strings). At run time (isRuntime) isVisible shows or hides them.
using System.Drawing;
using System.Windows.Forms;

namespace Library
{
    /// <summary>
    /// Visible follows isVisible only once isRuntime is true. In the designer a hidden control
    /// therefore stays shown and editable, and setting isRuntime applies the stored isVisible.
    /// Setting isRuntime back to false leaves Visible as it was.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        /// <summary>
        /// vis starts true, so a control whose isVisible is never set shows at run time.
        /// </summary>
        bool rt, vis = true;
        public bool isRuntime { get { return rt; } set { rt = value; if (rt) Visible = vis; } }
        public bool isVisible { get { return vis; } set { vis = value; if (rt) Visible = vis; } }
        public bool bHaveAction { get; set; }
        /// <summary>
        /// The default "{0}" is a composite format that passes the value through unchanged.
        /// </summary>
        public string Format { get; set; } = "{0}";
        public string textName { get; set; }
        public string xName { get; set; }
        public string yName { get; set; }
        public string widthName { get; set; }
        public string heightName { get; set; }
        public string visibleName { get; set; }
        public string FillColorName { get; set; }
        public Color newFillColor { get; set; }
        public Color oldFillColor { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }
    }

    /// <summary>
    /// Same runtime visibility rule and bindings as Button.
    /// </summary>
    public class Lable : Label
    {
        bool rt, vis = true;
        public bool isRuntime { get { return rt; } set { rt = value; if (rt) Visible = vis; } }
        public bool isVisible { get { return vis; } set { vis = value; if (rt) Visible = vis; } }
        public bool bHaveAction { get; set; }
        public string Format { get; set; } = "{0}";
        public string textName { get; set; }
        public string xName { get; set; }
        public string yName { get; set; }
        public string widthName { get; set; }
        public string heightName { get; set; }
        public string visibleName { get; set; }
        public string FillColorName { get; set; }
        public Color newFillColor { get; set; }
        public Color oldFillColor { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }
    }

    /// <summary>
    /// Same runtime visibility rule and bindings as Button.
    /// </summary>
    public class TextBox : System.Windows.Forms.TextBox
    {
        bool rt, vis = true;
        public bool isRuntime { get { return rt; } set { rt = value; if (rt) Visible = vis; } }
        public bool isVisible { get { return vis; } set { vis = value; if (rt) Visible = vis; } }
        public bool bHaveAction { get; set; }
        public string Format { get; set; } = "{0}";
        public string textName { get; set; }
        public string xName { get; set; }
        public string yName { get; set; }
        public string widthName { get; set; }
        public string heightName { get; set; }
        public string visibleName { get; set; }
        public string FillColorName { get; set; }
        public Color newFillColor { get; set; }
        public Color oldFillColor { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }
    }

    /// <summary>
    /// Same runtime visibility rule and bindings as Button.
    /// </summary>
    public class RichTextBox : System.Windows.Forms.RichTextBox
    {
        bool rt, vis = true;
        public bool isRuntime { get { return rt; } set { rt = value; if (rt) Visible = vis; } }
        public bool isVisible { get { return vis; } set { vis = value; if (rt) Visible = vis; } }
        public bool bHaveAction { get; set; }
        public string Format { get; set; } = "{0}";
        public string textName { get; set; }
        public string xName { get; set; }
        public string yName { get; set; }
        public string widthName { get; set; }
        public string heightName { get; set; }
        public string visibleName { get; set; }
        public string FillColorName { get; set; }
        public Color newFillColor { get; set; }
        public Color oldFillColor { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }
    }

    /// <summary>
    /// Same visibility rule, but with no text, format or fill-colour bindings.
    /// </summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        bool rt, vis = true;
        public bool isRuntime { get { return rt; } set { rt = value; if (rt) Visible = vis; } }
        public bool isVisible { get { return vis; } set { vis = value; if (rt) Visible = vis; } }
        public bool bHaveAction { get; set; }
        public string xName { get; set; }
        public string yName { get; set; }
        public string widthName { get; set; }
        public string heightName { get; set; }
        public string visibleName { get; set; }
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }
    }

    /// <summary>
    /// Only the event strings: Visible is not managed by isRuntime here.
    /// </summary>
    public class RadioButton : System.Windows.Forms.RadioButton
    {
        public string ClickEvent { get; set; }
        public string DoubleEvent { get; set; }
    }
}
