/*
 * Turns edits made in the action property grid into variable bindings on the one component
 * selected on the design surface, and provides the form's design-host service setup and document
 * naming. The grid handler reads the selection from the active host surface's selection service.
 * It picks a branch by the component's short type name and stores the edited text in the matching
 * binding field. It then recomputes that component's bHaveAction flag from those fields.
 * CustomInitialize builds the HostSurfaceManager and registers the tool and docking windows as
 * services, and CreateFormName uses FindDocument over the three open-document lists to pick the
 * lowest-numbered caption not yet taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Library;
using Meters;
using Temperature;
using Host;
using JaldaLix;
namespace DorteRel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs after any value in the action property grid changes. It acts only when the active
        /// surface has a selection service and exactly one component is selected; with zero or
        /// several selected it returns without touching anything. The changed row is recognised by
        /// its display label, so the constants below must match the labels the grid shows exactly.
        /// The new value is always stored as its ToString() text, never as the typed value.
        /// </summary>
        private void ActionPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Labels shared by most component branches: the visibility, fill colour, X, Y, width
            // and height bindings. Each case writes the edited text into the component's matching
            // *Name field.
            const string Cond_Vis = "可见";
            const string Cond_Fill = "填充色";
            const string Cond_X = "X位置";
            const string Cond_Y = "Y位置";
            const string Cond_Width = "宽度";
            const string Cond_Height = "高度";
            // Labels for the display actions, the bound text and its format. Only the Button,
            // Lable, TextBox and RichTextBox branches handle them.
            const string Disp_Text = "文本";
            const string Disp_Format = "文本格式";
            // Without a selection service there is nothing to read, so the whole handler is
            // skipped.
            if (activeHostControl.HostSurface._selectionService != null)
            {
                ICollection selectComps = activeHostControl.HostSurface._selectionService.GetSelectedComponents(); //取得选择组件集合
                int selectCompNum = selectComps.Count;//获取选择组件的个数
                // Any count other than one ends the handler, so the code below can rely on
                // selectComp holding exactly one element.
                if (selectCompNum != 1)
                    return;
                int selectCompNum_i = 0;
                // ICollection has no indexer, so the selection is copied into an array to reach
                // element 0.
                object[] selectComp = new object[selectCompNum];
                foreach (object selectComps_i in selectComps)
                {
                    // The index advances once per element; after the count check only slot 0 is
                    // ever filled.
                    selectComp[selectCompNum_i] = selectComps_i;
                    selectCompNum_i++;
                }
                // Dispatch uses the short type name only, with no namespace. Each branch then
                // casts to a specific class from Library, Meters or Temperature, so a component
                // whose name matches must really be that class or the cast throws
                // InvalidCastException. A type name with no branch falls through and nothing is
                // changed.
                Type selectedType = selectComp[0].GetType();
                if (selectedType.Name.Equals("Button"))   //button控件条件配置
                {
                    // Button branch: it handles all six condition labels plus text and format. A
                    // label not listed leaves every field as it was but still reaches the flag
                    // recomputation below.
                    Library.Button button = (Library.Button)selectComp[0];
                    // The switch keys on the grid row's display label, not on a property name, so
                    // renaming a label in the grid silently stops the matching case from running.
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            // Only the variable name is stored as text; the button is not hidden
                            // or shown by this handler.
                            button.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                // The fill colour value is parsed as '#variable#colour#': a
                                // leading '#', the variable name, then a decimal 32-bit ARGB
                                // integer closed by another '#'. Example: '#Tank1#-65536#' drops
                                // the first '#' to give 'Tank1#-65536#'. The next '#' at 5 gives
                                // FillColorName 'Tank1', and the remaining '-65536#' gives
                                // newFillColor = FromArgb(-65536), which is opaque red
                                // (0xFFFF0000).
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                // Only a value starting with '#' is parsed. Anything else,
                                // including an empty string (IndexOf gives -1), clears the binding
                                // in the else branch.
                                if (index == 0)
                                {
                                    // Removes the leading '#' so that the next IndexOf finds the
                                    // separator after the variable name.
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    // index > 0 requires a non-empty variable name. If the second
                                    // '#' is missing or directly follows the first, neither branch
                                    // runs and FillColorName keeps whatever it held before this
                                    // edit.
                                    if (index > 0)
                                    {
                                        button.FillColorName = c.Substring(0, index);//填充色变量名
                                        // Drops the name and its closing '#', leaving the colour
                                        // segment at the start of c.
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        // The colour segment must be non-empty and closed by '#';
                                        // otherwise the binding name is cleared, while
                                        // newFillColor and oldFillColor keep their earlier values.
                                        // A non-numeric or out-of-range segment makes
                                        // Convert.ToInt32 throw.
                                        if (index > 0)
                                        {
                                            // Color.FromArgb(int) reads the integer as 0xAARRGGBB.
                                            // A negative number such as -65536 therefore has alpha
                                            // 0xFF and is opaque, while a small positive one such
                                            // as 255 is fully transparent blue.
                                            button.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));//变化后颜色
                                            // oldFillColor is the BackColor at the moment this
                                            // edit is made, not at the moment the binding is later
                                            // used.
                                            button.oldFillColor = button.BackColor;//原来颜色
                                        }
                                        else
                                        {
                                            button.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    button.FillColorName = "";   //填充色变量名
                                }
                            }
                            break;
                        case Cond_X:
                            button.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            button.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            button.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            button.heightName = e.ChangedItem.Value.ToString();
                            break;

                        //显示动作的值配置
                        case Disp_Text:
                            // Text binding: the variable name whose value the button's text is
                            // bound to.
                            button.textName = e.ChangedItem.Value.ToString();
                            break;
                        case Disp_Format:
                            // Format is stored but is not part of the emptiness test below, so
                            // setting only a format leaves bHaveAction false.
                            button.Format = e.ChangedItem.Value.ToString();
                            break;

                    }
                    // bHaveAction is recomputed after every edit, not just when a binding field
                    // changes. It is false only when all seven binding names equal the empty
                    // string. A field that is null rather than empty fails the == "" test, so it
                    // counts as a binding.
                    if ((button.visibleName == "") && (button.FillColorName == "") && (button.xName == "") && (button.yName == "") && (button.widthName == "") && (button.heightName == "") && (button.textName == "")) //判断所有动作是否都为空
                    {
                        button.bHaveAction = false;
                    }
                    else
                    {
                        button.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Lable"))     //lable控件条件配置
                {
                    // Lable branch: it uses the same labels, fill parsing and flag rule as the
                    // Button branch. The type name is matched with this spelling.
                    Library.Lable lable = (Library.Lable)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            lable.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                // Same '#name#colour#' parsing as for Button, writing into the
                                // label's fields.
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        lable.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            // oldFillColor takes the label's BackColor at edit
                                            // time.
                                            lable.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            lable.oldFillColor = lable.BackColor;
                                        }
                                        else
                                        {
                                            lable.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    lable.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            lable.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            lable.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            lable.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            lable.heightName = e.ChangedItem.Value.ToString();
                            break;
                        //显示动作的值配置
                        case Disp_Text:
                            lable.textName = e.ChangedItem.Value.ToString();
                            break;
                        case Disp_Format:
                            // Format again stays outside the emptiness test.
                            lable.Format = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if ((lable.visibleName == "") && (lable.FillColorName == "") && (lable.xName == "") && (lable.yName == "") && (lable.widthName == "") && (lable.heightName == "") && (lable.textName == "")) //判断所有动作是否都为空
                    {
                        lable.bHaveAction = false;
                    }
                    else
                    {
                        lable.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("TextBox"))     //textbox控件条件配置
                {
                    // TextBox branch: it mirrors the Button branch field for field, with BackColor
                    // as the saved colour.
                    Library.TextBox textbox = (Library.TextBox)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            textbox.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        textbox.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            // Same colour decoding: decimal ARGB, so for example
                                            // 16711680 (0x00FF0000) is red with zero alpha.
                                            textbox.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            textbox.oldFillColor = textbox.BackColor;
                                        }
                                        else
                                        {
                                            textbox.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    textbox.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            textbox.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            textbox.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            textbox.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            textbox.heightName = e.ChangedItem.Value.ToString();
                            break;
                        //显示动作的值配置
                        case Disp_Text:
                            textbox.textName = e.ChangedItem.Value.ToString();
                            break;
                        case Disp_Format:
                            textbox.Format = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if ((textbox.visibleName == "") && (textbox.FillColorName == "") && (textbox.xName == "") && (textbox.yName == "") && (textbox.widthName == "") && (textbox.heightName == "") && (textbox.textName == "")) //判断所有动作是否都为空
                    {
                        textbox.bHaveAction = false;
                    }
                    else
                    {
                        textbox.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("RichTextBox"))     //richtextbox控件条件配置
                {
                    // RichTextBox branch: handling is identical to TextBox. The local is named
                    // textbox but holds a Library.RichTextBox.
                    Library.RichTextBox textbox = (Library.RichTextBox)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            textbox.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        textbox.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            textbox.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            textbox.oldFillColor = textbox.BackColor;
                                        }
                                        else
                                        {
                                            textbox.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    textbox.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            textbox.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            textbox.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            textbox.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            textbox.heightName = e.ChangedItem.Value.ToString();
                            break;
                        //显示动作的值配置
                        case Disp_Text:
                            textbox.textName = e.ChangedItem.Value.ToString();
                            break;
                        case Disp_Format:
                            textbox.Format = e.ChangedItem.Value.ToString();
                            break;

                    }
                    // All seven binding names are tested, as for TextBox; Format is not.
                    if ((textbox.visibleName == "") && (textbox.FillColorName == "") && (textbox.xName == "") && (textbox.yName == "") && (textbox.widthName == "") && (textbox.heightName == "") && (textbox.textName == "")) //判断所有动作是否都为空
                    {
                        textbox.bHaveAction = false;
                    }
                    else
                    {
                        textbox.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("PictureBox"))
                {
                    // PictureBox branch accepts visibility, position and size only. There is no
                    // fill or text case, so those labels fall through without effect.
                    Library.PictureBox picturebox = (Library.PictureBox)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            picturebox.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_X:
                            picturebox.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            picturebox.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            picturebox.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            picturebox.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    // The emptiness test covers just the five bindings this branch can set.
                    if ((picturebox.visibleName == "") && (picturebox.xName == "") && (picturebox.yName == "") && (picturebox.widthName == "") && (picturebox.heightName == "")) //判断所有动作是否都为空
                    {
                        picturebox.bHaveAction = false;
                    }
                    else
                    {
                        picturebox.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Lines"))
                {
                    // Lines branch: it handles the six condition labels but no text actions.
                    Library.Lines lines = (Library.Lines)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            lines.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                // Same '#name#colour#' parsing; an unparsable value clears
                                // FillColorName as in the other branches.
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        lines.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            lines.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            // Outline shapes save LineColor, not BackColor, as
                                            // oldFillColor. Lines, Bezier and Arc all do this.
                                            lines.oldFillColor = lines.LineColor;
                                        }
                                        else
                                        {
                                            lines.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    lines.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            lines.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            lines.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            lines.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            lines.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    // Six bindings are checked; textName is not part of this test.
                    if ((lines.visibleName == "") && (lines.FillColorName == "") && (lines.xName == "") && (lines.yName == "") && (lines.widthName == "") && (lines.heightName == "")) //判断所有动作是否都为空
                    {
                        lines.bHaveAction = false;
                    }
                    else
                    {
                        lines.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Bezier"))
                {
                    // Bezier branch: same handling as Lines, including LineColor as the saved
                    // colour.
                    Library.Bezier bezier = (Library.Bezier)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            bezier.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        bezier.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            bezier.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            // LineColor is captured at edit time as the old
                                            // colour.
                                            bezier.oldFillColor = bezier.LineColor;
                                        }
                                        else
                                        {
                                            bezier.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    bezier.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            bezier.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            bezier.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            bezier.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            bezier.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }

                    if ((bezier.visibleName == "") && (bezier.FillColorName == "") && (bezier.xName == "") && (bezier.yName == "") && (bezier.widthName == "") && (bezier.heightName == "")) //判断所有动作是否都为空
                    {
                        bezier.bHaveAction = false;
                    }
                    else
                    {
                        bezier.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Arc"))
                {
                    // Arc branch: same handling as Lines and Bezier.
                    Library.Arc arc = (Library.Arc)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            arc.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        arc.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            arc.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            // Like the other outline shapes, Arc saves LineColor
                                            // here.
                                            arc.oldFillColor = arc.LineColor;
                                        }
                                        else
                                        {
                                            arc.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    arc.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            arc.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            arc.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            arc.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            arc.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if ((arc.visibleName == "") && (arc.FillColorName == "") && (arc.xName == "") && (arc.yName == "") && (arc.widthName == "") && (arc.heightName == "")) //判断所有动作是否都为空
                    {
                        arc.bHaveAction = false;
                    }
                    else
                    {
                        arc.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Polygon"))
                {
                    // Polygon branch: condition labels only, with FillColor as the colour saved.
                    Library.Polygon polygon = (Library.Polygon)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            polygon.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        polygon.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            polygon.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            // Filled shapes (Polygon, Ellipse, Rectangles, Pie)
                                            // save their FillColor as oldFillColor.
                                            polygon.oldFillColor = polygon.FillColor;
                                        }
                                        else
                                        {
                                            polygon.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    polygon.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            polygon.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            polygon.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            polygon.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            polygon.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    // Six bindings are tested, the same set as for the outline shapes.
                    if ((polygon.visibleName == "") && (polygon.FillColorName == "") && (polygon.xName == "") && (polygon.yName == "") && (polygon.widthName == "") && (polygon.heightName == "")) //判断所有动作是否都为空
                    {
                        polygon.bHaveAction = false;
                    }
                    else
                    {
                        polygon.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Ellipse"))
                {
                    // Ellipse branch: identical to the Polygon branch.
                    Library.Ellipse ellipse = (Library.Ellipse)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            ellipse.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        ellipse.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            ellipse.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            ellipse.oldFillColor = ellipse.FillColor;
                                        }
                                        else
                                        {
                                            ellipse.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    ellipse.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            ellipse.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            ellipse.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            ellipse.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            ellipse.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if ((ellipse.visibleName == "") && (ellipse.FillColorName == "") && (ellipse.xName == "") && (ellipse.yName == "") && (ellipse.widthName == "") && (ellipse.heightName == "")) //判断所有动作是否都为空
                    {
                        ellipse.bHaveAction = false;
                    }
                    else
                    {
                        ellipse.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Rectangles"))
                {
                    // Rectangles branch: identical to Polygon; the type name is matched in this
                    // plural form.
                    Library.Rectangles rectangle = (Library.Rectangles)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            rectangle.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        rectangle.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            rectangle.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            rectangle.oldFillColor = rectangle.FillColor;
                                        }
                                        else
                                        {
                                            rectangle.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    rectangle.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            rectangle.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            rectangle.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            rectangle.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            rectangle.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if ((rectangle.visibleName == "") && (rectangle.FillColorName == "") && (rectangle.xName == "") && (rectangle.yName == "") && (rectangle.widthName == "") && (rectangle.heightName == "")) //判断所有动作是否都为空
                    {
                        rectangle.bHaveAction = false;
                    }
                    else
                    {
                        rectangle.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Pie"))
                {
                    // Pie branch adds a rotation-angle label ('旋转角度') stored in angleName, which
                    // also joins the emptiness test.
                    Library.Pie pie = (Library.Pie)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Vis:
                            pie.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        // This literal label is not among the shared constants; RotaryImage below
                        // uses the same text for a different field.
                        case "旋转角度":
                            pie.angleName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        pie.FillColorName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            pie.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            // Pie saves its FillColor as the old colour, as the
                                            // other filled shapes do.
                                            pie.oldFillColor = pie.FillColor;
                                        }
                                        else
                                        {
                                            pie.FillColorName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    pie.FillColorName = "";
                                }
                            }
                            break;
                        case Cond_X:
                            pie.xName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Y:
                            pie.yName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Width:
                            pie.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case Cond_Height:
                            pie.heightName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    // Seven bindings are tested here: the six conditions plus angleName.
                    if ((pie.visibleName == "") && (pie.FillColorName == "") && (pie.xName == "") && (pie.yName == "") && (pie.widthName == "") && (pie.heightName == "") && (pie.angleName == "")) //判断所有动作是否都为空
                    {
                        pie.bHaveAction = false;
                    }
                    else
                    {
                        pie.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("RotaryImage"))
                {
                    // RotaryImage has a single binding, the rotation angle in rotateName; every
                    // other label is ignored.
                    Library.RotaryImage rotaryImage = (Library.RotaryImage)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case "旋转角度":
                            rotaryImage.rotateName = e.ChangedItem.Value.ToString();
                            break;

                    }
                    // The flag depends on rotateName alone.
                    if (rotaryImage.rotateName == "") //判断所有动作是否都为空
                    {
                        rotaryImage.bHaveAction = false;
                    }
                    else
                    {
                        rotaryImage.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Switch"))
                {
                    // Switch branch binds one linked variable ('关联变量') into LinkName, and the flag
                    // follows that one field.
                    Library.Switch switchs = (Library.Switch)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case "关联变量":
                            switchs.LinkName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if (switchs.LinkName == "") //判断所有动作是否都为空
                    {
                        switchs.bHaveAction = false;
                    }
                    else
                    {
                        switchs.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Led"))
                {
                    // Led branch reuses the fill-colour label and the '#name#colour#' format, but
                    // the variable name goes into LedName rather than FillColorName.
                    Library.Led led = (Library.Led)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case Cond_Fill:
                            {
                                string c = e.ChangedItem.Value.ToString();
                                int index = c.IndexOf('#');
                                if (index == 0)
                                {
                                    c = c.Remove(index, 1);
                                    index = c.IndexOf('#');
                                    if (index > 0)
                                    {
                                        // Example: '#Lamp#-16711936#' sets LedName to 'Lamp' and
                                        // newFillColor to FromArgb(-16711936), opaque green
                                        // (0xFF00FF00).
                                        led.LedName = c.Substring(0, index);
                                        c = c.Remove(0, index + 1);
                                        index = c.IndexOf('#');
                                        if (index > 0)
                                        {
                                            led.newFillColor = Color.FromArgb(Convert.ToInt32(c.Substring(0, index)));
                                            led.oldFillColor = led.FillColor;
                                        }
                                        else
                                        {
                                            // A missing or empty colour segment clears LedName,
                                            // which also turns bHaveAction off below.
                                            led.LedName = "";
                                        }
                                    }
                                }
                                else
                                {
                                    led.LedName = "";
                                }
                            }
                            break;

                    }
                    // LedName is the only field this test reads, so a successful fill parse is
                    // what turns the flag on.
                    if (led.LedName == "") //判断所有动作是否都为空
                    {
                        led.bHaveAction = false;
                    }
                    else
                    {
                        led.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Scale"))
                {
                    // Scale, Meter, Temperature and Curve each bind one variable into a field
                    // named ScaleName, each under its own grid label: '刻度值', '指针值', '温度值' and
                    // '曲线变量'.
                    Library.Scale scale = (Library.Scale)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case "刻度值":
                            scale.ScaleName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    // The flag follows ScaleName alone; the same rule applies in the three
                    // branches that follow.
                    if (scale.ScaleName == "") //判断所有动作是否都为空
                    {
                        scale.bHaveAction = false;
                    }
                    else
                    {
                        scale.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Meter"))
                {
                    // Meter comes from the Meters namespace, not Library; the short-name match
                    // still selects it.
                    Meters.Meter meter = (Meters.Meter)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case "指针值":
                            meter.ScaleName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if (meter.ScaleName == "") //判断所有动作是否都为空
                    {
                        meter.bHaveAction = false;
                    }
                    else
                    {
                        meter.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Temperature"))
                {
                    // The class is qualified with its namespace, which has the same name as the
                    // class.
                    Temperature.Temperature temperature = (Temperature.Temperature)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case "温度值":
                            temperature.ScaleName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if (temperature.ScaleName == "") //判断所有动作是否都为空
                    {
                        temperature.bHaveAction = false;
                    }
                    else
                    {
                        temperature.bHaveAction = true;
                    }
                }
                else if (selectedType.Name.Equals("Curve"))
                {
                    // Curve branch, the last type handled. Any other selected type leaves the
                    // handler without changes.
                    Library.Curve curve = (Library.Curve)selectComp[0];
                    switch (e.ChangedItem.Label.ToString())
                    {
                        case "曲线变量":
                            curve.ScaleName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if (curve.ScaleName == "") //判断所有动作是否都为空
                    {
                        curve.bHaveAction = false;
                    }
                    else
                    {
                        curve.bHaveAction = true;
                    }
                }
            }

        }

        /// <summary>
        /// 初始化自定义的Service，并添加到ServiceContainer中，当Host启动的时候能找到这些Service
        /// </summary>
        private void CustomInitialize()
        {
            // A new manager replaces any earlier one on each call, so the services below are
            // registered on this instance only.
            _hostSurfaceManager = new HostSurfaceManager();

            //Connect up the ToolboxService (the toolbox in VisualStudio provides a GUI for this - but we don't go that far here)
            _hostSurfaceManager.AddService(typeof(System.Drawing.Design.IToolboxService), m_toolWindow.ToolBox);

            //将很多服务都添加到hostSurfaceManager中，应为当surface得到一个控件
            //的时候，再生成一个componentSite的时候，componentSite的构造方法中将会存在对服务的寻求，这样就需要
            //能有这些服务起作用
            _hostSurfaceManager.AddService(typeof(SolutionWindow), m_soluWindow);
            // Each docking window is registered with its own class as the service key, so a lookup
            // for typeof(OutputWindow) yields m_outputWindow.
            _hostSurfaceManager.AddService(typeof(OutputWindow), m_outputWindow);
            // The PropertyGrid key maps to the grid control inside the property window
            // (m_propertyWindow.property), not to the window itself.
            _hostSurfaceManager.AddService(typeof(PropertyGrid), m_propertyWindow.property);
            // The action window is registered as well, alongside the event window below.
            _hostSurfaceManager.AddService(typeof(ActionWindow), m_actionWindow);
            _hostSurfaceManager.AddService(typeof(EventWindow), m_eventWindow);
        }

        /// <summary>
        /// Always reports LoaderType.Loader; no menu state is consulted.
        /// </summary>
        private LoaderType CurrentMenuSelectionLoaderType
        {
            get
            {
                return LoaderType.Loader;
            }
        }
        #region 文档编辑

        /// <summary>
        /// Looks up an open document by its exact caption. It searches editFormList, then
        /// DeviceFormList, then controlFormlist, and returns the first match or null. The ==
        /// comparison is ordinal and case-sensitive, so 'form1' does not match 'Form1'.
        /// </summary>
        private IDockContent FindDocument(string text)
        {
            foreach (EditForm content in editFormList)
            {
                if (content.Text == text)
                    return content;
            }
            // Device documents are checked after edit forms, so a caption shared by both returns
            // the edit form.
            foreach (virtualForm content in DeviceFormList)
            {
                if (content.Text == text)
                    return content;
            }
            // Control-strategy documents are checked last.
            foreach (FBDForm content in controlFormlist)
            {
                if (content.Text == text)
                    return content;
            }
            // Null means no list holds the caption, which CreateFormName treats as free to use.
            return null;
        }

        /// <summary>
        /// 创建画面编辑器名称，当前图中没有该名称则创建成功
        /// </summary>
        public string CreateFormName(string name)
        {
            // The document kind is picked from substrings of name: '画面编辑', '控制策略', '虚拟驱动' and
            // 'OPC驱动'. The tests run in this order, so a name containing several of them takes the
            // first match. If none matches, the literal 'error' is returned rather than null, so
            // callers must check for that text.
            if (name.Contains("画面编辑"))
            {
                // Counts up from 1 until FindDocument returns null. Example: with Form1 and Form3
                // open, Form1 is taken and Form2 is free, so the result is Form2; gaps are reused
                // before higher numbers.
                int i = 1;
                string item = "Form" + i.ToString();
                // Because FindDocument scans all three lists, a caption used by a document of any
                // kind blocks that number.
                while (FindDocument(item) != null)
                {
                    i++;
                    item = "Form" + i.ToString();
                }
                return item;
            }
            else if (name.Contains("控制策略"))
            {
                int i = 1;
                // Same search with the '控制方案' prefix and the same gap-filling rule.
                string item = "控制方案" + i.ToString();
                while (FindDocument(item) != null)
                {
                    i++;
                    item = "控制方案" + i.ToString();
                }
                return item;
            }
            else if (name.Contains("虚拟驱动"))
            {
                int i = 1;
                // Virtual-device captions are numbered the same way with the '虚拟设备' prefix.
                string item = "虚拟设备" + i.ToString();
                while (FindDocument(item) != null)
                {
                    i++;
                    item = "虚拟设备" + i.ToString();
                }
                return item;
            }
            else if (name.Contains("OPC驱动"))
            {
                int i = 1;
                // OPC device captions use the '设备' prefix after 'OPC' and the same lowest-free
                // numbering.
                string item = "OPC设备" + i.ToString();
                while (FindDocument(item) != null)
                {
                    i++;
                    item = "OPC设备" + i.ToString();
                }
                return item;
            }
            else
                return "error";
        }
        #endregion
    }
}
