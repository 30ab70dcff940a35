/*
 * Rebuilds the designer's three property panels each time the selection on the design surface
 * changes. The handler reads the selected components from the active host surface, sets the two
 * selection flags from their count, and compares each component's short type name against a fixed
 * list of control types. On a match it looks up that type's property list in the XML document
 * mXDoc, wraps the component and list in a CustomProperty for the main grid, and clears and
 * refills the shared action and event grids. At the end the main grid receives every wrapper in
 * one assignment.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using Host;
using DevAge.Drawing;   
using DevAge.Windows.Forms;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
using PropertyGridEx;
using Library;
using System.ComponentModel.Design.Serialization;
namespace DorteRel
{
	/// <summary>
	/// Main form for the winforms designer.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		// 选择变化事件
		private void _selectionService_SelectionChanged(object sender, EventArgs e)
		{
			// activeHostControl and its HostSurface are dereferenced before this null test, so
			// both must already be set when the event fires. Only a missing selection service
			// skips the refresh, and then every panel keeps what it showed before.
			if ( activeHostControl.HostSurface._selectionService != null )
			{//选择变化时
				// The returned collection drives everything below: its Count sizes the wrapper
				// array, and its enumeration order decides which component the action and event
				// grids show when several are selected, because each later match clears and
				// refills them.
				ICollection oSelComponents = activeHostControl.HostSurface._selectionService.GetSelectedComponents();
				// The main grid is fetched as a service of the host surface, not held in a field,
				// so the surface must have registered a PropertyGrid under that type. It is used
				// only after the loop, when it receives the wrapped selection.
				System.Windows.Forms.PropertyGrid mainGrid = ((System.Windows.Forms.PropertyGrid)activeHostControl.HostSurface.GetService(typeof(System.Windows.Forms.PropertyGrid)));

				// The flags below are written only for a count of one or more. With an empty
				// selection (count 0) they keep the values the previous selection left.
				int count = oSelComponents.Count;
				if ( count == 1 )
				{
					// A single selection sets both flags true, so bMoreComponentSelected is true
					// for any non-empty selection and only bOneComponentSelected separates one
					// component from several. For example, one Button gives true/true and two
					// Buttons give false/true.
					bOneComponentSelected = true;
					bMoreComponentSelected = true;
				}
				else if ( count > 1 )
				{
					// With two or more components the single flag is cleared and the multiple flag
					// set. The UserControl branch near the end of the loop can still overwrite
					// both values after this.
					bOneComponentSelected = false ;
					bMoreComponentSelected = true ;
				}
			
				// index advances once for every enumerated component, matched or not, so
				// objects[i] always belongs to the i-th selected component. A component whose
				// short type name matches no branch leaves its slot null.
				int index = 0;
				// The array has one slot per selected component. With an empty selection it has
				// length zero, the loop body never runs, and the action and event grids keep the
				// rows of the previous component.
				object[] objects = new object[count];
				foreach( Object oSelComponent in oSelComponents )
				{//遍历所有选择组件
					// Every branch compares only Type.Name: the short, case-sensitive class name
					// without namespace. A class with the same short name takes that branch, and a
					// subclass with a different name falls through all of them.
					Type type = oSelComponent.GetType();
					#region 按钮控件
					// Button gets the fullest layout: eight action rows (position, size,
					// visibility, fill colour, text and text format) and two event rows, each
					// bound to a string field of the component.
					if ( type.Name.Equals("Button") )
					{//如果是Button控件
						// The XPath selects the Component element under the root Components whose
						// Name attribute equals the type name. If mXDoc has no such element,
						// SelectSingleNode returns null and the next line throws, so the XML must
						// contain an entry for every type matched here.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Button\"]");
						// The Property children under Propertys decide which properties the main
						// grid shows for this component. The node list is passed unchanged to
						// CustomProperty.
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The wrapper, not the raw component, is stored at this component's index.
						// The main grid therefore shows the property set that the XML defines
						// instead of every public property of the control.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						#region 按钮控件

						// cp points at each newly added row in turn so a click handler can be
						// attached to it. It is reassigned after every Add and holds no state
						// between rows.
						PropertyGridEx.CustomProperty cp = null;
                        
                        //创建效果属性面板
						Library.Button m_Button = (Library.Button)oSelComponent;
						// m_actionWindow's grid is shared by every branch and every loop pass.
						// Clearing it before adding rows keeps rows of an earlier component from
						// mixing with this one, and it also means the last matched component wins
						// when several are selected.
						var actionGrid = m_actionWindow.propertyGrid;
						// ShowCustomProperties makes the grid list its own Item collection instead
						// of a selected object's properties, which is what lets the rows below be
						// built by hand.
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//底色
						string color;
						// The fill colour value packs two parts between # delimiters: the stored
						// FillColorName and the colour's signed 32-bit ARGB value. For example,
						// the name "V1" with newFillColor set to red (ARGB 0xFFFF0000) gives
						// "#V1#-65536#". A null or empty name gives an empty row, and newFillColor
						// is not read.
						if ( m_Button.FillColorName != null && m_Button.FillColorName != "")
						{
							color = "#" + m_Button.FillColorName + "#" + m_Button.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							// A null FillColorName is written back to the component as "".
							// Selecting a component can therefore change its stored value from
							// null to empty.
							m_Button.FillColorName = "";
						}

						//判断属性值
						if ( m_Button.xName == null ) m_Button.xName = "";			
						// Together with the xName check above, these replace every null script
						// field with "" on the component itself. After this block all values shown
						// in the action grid are non-null strings, and the component keeps the
						// empty strings after the selection moves on.
						if ( m_Button.yName == null ) m_Button.yName = "";			
						if ( m_Button.widthName == null ) m_Button.widthName = "";			
						if ( m_Button.heightName == null ) m_Button.heightName = "";			
						if ( m_Button.visibleName == null ) m_Button.visibleName = "";			
						if ( m_Button.textName == null ) m_Button.textName = "";			
						if ( m_Button.Format == null ) m_Button.Format = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Button.xName , false, "位置","水平位置",true);
						// Add appends at the end of Item, so Count-1 is the index of the row just
						// added. The lookup must come directly after its Add, before another row
						// is appended, or the handler would attach to the wrong row.
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						// Each row passes the same argument pattern: a display name, the current
						// string value, false, a category, a description and true. Rows that share
						// a category string appear grouped together in the grid.
						actionGrid.Item.Add("Y位置","" + m_Button.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Button.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Button.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Button.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						// The fill colour row carries the packed string built above rather than a
						// single field. How a click edits it is left to CustomActionItem_OnClick.
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						// The text row shows textName, not the control's Text property; like the
						// position and size rows it holds the name string stored on the component.
						actionGrid.Item.Add("文本","" + m_Button.textName , false, "文本","文本",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						
						// The text format row is the only action row here without an OnClick
						// handler, so clicks on it are never routed to CustomActionItem_OnClick.
						actionGrid.Item.Add("文本格式","" + m_Button.Format , false, "文本","文本格式",true);
						
						// One Refresh after all rows are added redraws the action grid with the
						// final set.
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						// The event grid in m_eventWindow follows the same clear-and-refill
						// pattern as the action grid and is equally shared across branches and
						// loop passes.
						eventGrid.ShowCustomProperties = true;
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_Button.ClickEvent == null )
						{
							// As with the action fields, a null handler string becomes "" on the
							// component before it is displayed.
							m_Button.ClickEvent = "";
						}
						if ( m_Button.DoubleEvent == null )
						{
							m_Button.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Button.ClickEvent , false, "操作","鼠标单击",true);
						// Event rows route clicks to CustomEventItem_OnClick instead of the action
						// handler, so the handler that fires tells which grid a clicked row
						// belongs to.
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Button.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						// Both event rows get a handler. Unlike the text format action row, no row
						// in the event grid is left without one.
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						// Redraws the event grid after both rows are added. The Button branch ends
						// here and the loop moves on to index++.
						eventGrid.Refresh();
					
						#endregion
					}
					#endregion

					#region 标签控件
					else if ( type.Name.Equals("Lable") )
					{//如果是Lable控件
						// The match string "Lable" is spelled exactly as the type name, and the
						// XML element must carry the same Name value; an entry spelled differently
						// would not be found and the next line would throw.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Lable\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Lable wrapper takes this component's slot in objects, in selection
						// order like every other branch.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.Lable m_Lable = (Library.Lable)oSelComponent;
						// Lable builds the same eight action rows and two event rows as Button,
						// read from its own fields.
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//底色
						string color;
						if ( m_Lable.FillColorName != null && m_Lable.FillColorName != "")
						{
							// Same packed format as the Button branch: "#" + name + "#" + ARGB +
							// "#", or "" when no name is stored.
							color = "#" + m_Lable.FillColorName + "#" + m_Lable.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							// Normalizes a null name to "" on the component, as in every branch
							// that has a fill colour row.
							m_Lable.FillColorName = "";
						}

						//判断属性值
						if ( m_Lable.xName == null ) m_Lable.xName = "";			
						// Null script fields of the Lable are replaced with "" on the component
						// before the rows read them.
						if ( m_Lable.yName == null ) m_Lable.yName = "";			
						if ( m_Lable.widthName == null ) m_Lable.widthName = "";			
						if ( m_Lable.heightName == null ) m_Lable.heightName = "";			
						if ( m_Lable.visibleName == null ) m_Lable.visibleName = "";			
						if ( m_Lable.textName == null ) m_Lable.textName = "";			
						if ( m_Lable.Format == null ) m_Lable.Format = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Lable.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Lable.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Lable.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Lable.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Lable.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("文本","" + m_Lable.textName , false, "文本","文本",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						
						// As in the Button branch, the text format row gets no click handler.
						actionGrid.Item.Add("文本格式","" + m_Lable.Format , false, "文本","文本格式",true);
						
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// The event grid is cleared here even if the previous loop pass filled it,
						// so only this Lable's handlers remain.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_Lable.ClickEvent == null )
						{
							m_Lable.ClickEvent = "";
						}
						if ( m_Lable.DoubleEvent == null )
						{
							m_Lable.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Lable.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Lable.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
				
					}
					#endregion

					#region 文本框
					else if ( type.Name.Equals("TextBox") )
					{//如果是TextBox控件
						// TextBox uses the same layout as Button and Lable: eight action rows and
						// two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"TextBox\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The wrapper is stored at this component's index for the final assignment
						// to the main grid.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
				
						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.TextBox m_TextBox = (Library.TextBox)oSelComponent;
						// Clears and refills the shared action grid for this TextBox.
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//底色
						string color;
						if ( m_TextBox.FillColorName != null && m_TextBox.FillColorName != "")
						{
							// Packs the fill colour as "#name#ARGB#"; for example name "V1" with
							// an ARGB value of -16776961 gives "#V1#-16776961#".
							color = "#" + m_TextBox.FillColorName + "#" + m_TextBox.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_TextBox.FillColorName = "";
						}

						//判断属性值
						if ( m_TextBox.xName == null ) m_TextBox.xName = "";			
						// Null script fields become "" on the TextBox before display.
						if ( m_TextBox.yName == null ) m_TextBox.yName = "";			
						if ( m_TextBox.widthName == null ) m_TextBox.widthName = "";			
						if ( m_TextBox.heightName == null ) m_TextBox.heightName = "";			
						if ( m_TextBox.visibleName == null ) m_TextBox.visibleName = "";			
						if ( m_TextBox.textName == null ) m_TextBox.textName = "";			
						if ( m_TextBox.Format == null ) m_TextBox.Format = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_TextBox.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_TextBox.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_TextBox.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_TextBox.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_TextBox.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("文本","" + m_TextBox.textName , false, "文本","文本",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						
						// The text format row has no click handler, matching the Button and Lable
						// branches.
						actionGrid.Item.Add("文本格式","" + m_TextBox.Format , false, "文本","文本格式",true);
						
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// The event grid receives the TextBox's click and double-click strings
						// after the null checks below.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_TextBox.ClickEvent == null )
						{
							m_TextBox.ClickEvent = "";
						}
						if ( m_TextBox.DoubleEvent == null )
						{
							m_TextBox.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_TextBox.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_TextBox.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 富文本框
					else if ( type.Name.Equals("RichTextBox") )
					{//如果是RichTextBox控件
						// RichTextBox uses the same eight action rows and two event rows as
						// TextBox.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"RichTextBox\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.RichTextBox m_RTB = (Library.RichTextBox)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//底色
						string color;
						if ( m_RTB.FillColorName != null && m_RTB.FillColorName != "")
						{
							// Same packed fill colour string as the other text controls; empty
							// when FillColorName is null or "".
							color = "#" + m_RTB.FillColorName + "#" + m_RTB.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_RTB.FillColorName = "";
						}

						//判断属性值
						if ( m_RTB.xName == null ) m_RTB.xName = "";			
						// Null script fields become "" on the RichTextBox itself.
						if ( m_RTB.yName == null ) m_RTB.yName = "";			
						if ( m_RTB.widthName == null ) m_RTB.widthName = "";			
						if ( m_RTB.heightName == null ) m_RTB.heightName = "";			
						if ( m_RTB.visibleName == null ) m_RTB.visibleName = "";			
						if ( m_RTB.textName == null ) m_RTB.textName = "";			
						if ( m_RTB.Format == null ) m_RTB.Format = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_RTB.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_RTB.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_RTB.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_RTB.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_RTB.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("文本","" + m_RTB.textName , false, "文本","文本",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						
						// No click handler is attached to the text format row.
						actionGrid.Item.Add("文本格式","" + m_RTB.Format , false, "文本","文本格式",true);
						
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// The event grid is rebuilt from this component's click and double-click
						// strings.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_RTB.ClickEvent == null )
						{
							m_RTB.ClickEvent = "";
						}
						if ( m_RTB.DoubleEvent == null )
						{
							m_RTB.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_RTB.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_RTB.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 图像控件
					else if ( type.Name.Equals("PictureBox") )
					{
						// PictureBox has no fill colour or text fields here, so its action grid
						// gets only five rows: position, size and visibility.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"PictureBox\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// Wraps the PictureBox with its XML property list at this component's
						// index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.PictureBox m_PB = (Library.PictureBox)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						// Clearing the grid first also removes fill colour or text rows left by an
						// earlier text control.
						actionGrid.Item.Clear();

						//判断属性值
						if ( m_PB.xName == null ) m_PB.xName = "";			
						// Only the five fields shown below are normalized; a PictureBox has no
						// FillColorName step.
						if ( m_PB.yName == null ) m_PB.yName = "";			
						if ( m_PB.widthName == null ) m_PB.widthName = "";			
						if ( m_PB.heightName == null ) m_PB.heightName = "";			
						if ( m_PB.visibleName == null ) m_PB.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_PB.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_PB.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_PB.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_PB.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_PB.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
					
						// Refresh after the five position, size and visibility rows.
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Event rows for PictureBox match every other control with events: click
						// and double-click.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_PB.ClickEvent == null )
						{
							m_PB.ClickEvent = "";
						}
						if ( m_PB.DoubleEvent == null )
						{
							m_PB.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_PB.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_PB.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 椭圆
					else if ( type.Name.Equals("Ellipse") )
					{//如果是Ellipse控件
						// The drawing shapes (Ellipse, Rectangles, Arc, Bezier, Polygon, Lines)
						// share one layout: six action rows for position, size, visibility and
						// fill colour, with no text rows, plus the two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Ellipse\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Ellipse wrapper goes into its slot in objects for the main grid.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
				
						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.Ellipse m_EL = (Library.Ellipse)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//底色
						string color;
						if ( m_EL.FillColorName != null && m_EL.FillColorName != "")
						{
							// Packed fill colour for the Ellipse, empty when no FillColorName is
							// stored.
							color = "#" + m_EL.FillColorName + "#" + m_EL.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_EL.FillColorName = "";
						}

						//判断属性值
						if ( m_EL.xName == null ) m_EL.xName = "";			
						// Null fields of the Ellipse become "" before display.
						if ( m_EL.yName == null ) m_EL.yName = "";			
						if ( m_EL.widthName == null ) m_EL.widthName = "";			
						if ( m_EL.heightName == null ) m_EL.heightName = "";			
						if ( m_EL.visibleName == null ) m_EL.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_EL.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_EL.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_EL.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_EL.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_EL.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						// The fill colour row is the last action row for the shapes, so its
						// handler is the last one attached before the refresh.
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Ellipse event rows are rebuilt from ClickEvent and DoubleEvent after the
						// null checks.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_EL.ClickEvent == null )
						{
							m_EL.ClickEvent = "";
						}
						if ( m_EL.DoubleEvent == null )
						{
							m_EL.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_EL.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_EL.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion
			
					#region 矩形
					else if ( type.Name.Equals("Rectangles") )
					{//如果是Rectangles控件
						// The type and XML name are "Rectangles", with a trailing s; both must
						// match exactly.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Rectangles\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
				
						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.Rectangles m_Rectangles = (Library.Rectangles)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						// Clears and refills the shared action grid with the six shape rows.
						actionGrid.Item.Clear();
						
						//底色
						string color;
						if ( m_Rectangles.FillColorName != null && m_Rectangles.FillColorName != "")
						{
							// Same "#name#ARGB#" packing as the other shapes.
							color = "#" + m_Rectangles.FillColorName + "#" + m_Rectangles.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_Rectangles.FillColorName = "";
						}

						//判断属性值
						if ( m_Rectangles.xName == null ) m_Rectangles.xName = "";			
						// Null fields of the rectangle become "" on the component.
						if ( m_Rectangles.yName == null ) m_Rectangles.yName = "";			
						if ( m_Rectangles.widthName == null ) m_Rectangles.widthName = "";			
						if ( m_Rectangles.heightName == null ) m_Rectangles.heightName = "";			
						if ( m_Rectangles.visibleName == null ) m_Rectangles.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Rectangles.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Rectangles.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Rectangles.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Rectangles.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Rectangles.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Rectangle event rows are rebuilt the same way as the other shapes.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_Rectangles.ClickEvent == null )
						{
							m_Rectangles.ClickEvent = "";
						}
						if ( m_Rectangles.DoubleEvent == null )
						{
							m_Rectangles.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Rectangles.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Rectangles.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 弧
					else if ( type.Name.Equals("Arc") )
					{//如果是Arc控件
						// Arc uses the six-row shape layout plus the two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Arc\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Arc wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Arc m_Arc = (Library.Arc)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();

						//底色
						string color;
						if ( m_Arc.FillColorName != null && m_Arc.FillColorName != "")
						{
							// Packed fill colour string for the Arc, or "" when no name is stored.
							color = "#" + m_Arc.FillColorName + "#" + m_Arc.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_Arc.FillColorName = "";
						}

						//判断属性值
						if ( m_Arc.xName == null ) m_Arc.xName = "";			
						// Null fields of the Arc become "" before the rows read them.
						if ( m_Arc.yName == null ) m_Arc.yName = "";			
						if ( m_Arc.widthName == null ) m_Arc.widthName = "";			
						if ( m_Arc.heightName == null ) m_Arc.heightName = "";			
						if ( m_Arc.visibleName == null ) m_Arc.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Arc.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Arc.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Arc.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Arc.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Arc.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// The event grid is cleared and refilled for the Arc.
						eventGrid.Item.Clear();

						//判断属性值
						if ( m_Arc.ClickEvent == null )
						{
							m_Arc.ClickEvent = "";
						}
						if ( m_Arc.DoubleEvent == null )
						{
							m_Arc.DoubleEvent = "";
						}

						//脚本
						eventGrid.Item.Add("鼠标单击",m_Arc.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Arc.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 曲线
					else if ( type.Name.Equals("Bezier") )
					{//如果是Bezier控件
						// Bezier uses the six-row shape layout; its region label is the same as
						// the later Curve branch, but the name matched here is "Bezier".
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Bezier\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Bezier wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Bezier m_Bezier = (Library.Bezier)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();

						//底色
						string color;
						if ( m_Bezier.FillColorName != null && m_Bezier.FillColorName != "")
						{
							// Packed fill colour for the Bezier, same format as the other shapes.
							color = "#" + m_Bezier.FillColorName + "#" + m_Bezier.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_Bezier.FillColorName = "";
						}

						//判断属性值
						if ( m_Bezier.xName == null ) m_Bezier.xName = "";			
						// Null fields of the Bezier become "" on the component.
						if ( m_Bezier.yName == null ) m_Bezier.yName = "";			
						if ( m_Bezier.widthName == null ) m_Bezier.widthName = "";			
						if ( m_Bezier.heightName == null ) m_Bezier.heightName = "";			
						if ( m_Bezier.visibleName == null ) m_Bezier.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Bezier.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Bezier.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Bezier.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Bezier.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Bezier.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Bezier event rows are rebuilt from its click and double-click strings.
						eventGrid.Item.Clear();

						//判断属性值
						if ( m_Bezier.ClickEvent == null )
						{
							m_Bezier.ClickEvent = "";
						}
						if ( m_Bezier.DoubleEvent == null )
						{
							m_Bezier.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Bezier.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Bezier.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 单选按钮
					else if ( type.Name.Equals("RadioButton") )
					{//如果是RadioButton控件
						// RadioButton gets no action rows: the action grid is cleared and redrawn
						// empty, while the event grid still receives the click and double-click
						// rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"RadioButton\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
	
						// cp is used here only for the two event rows further down.
						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.RadioButton m_Rb = (Library.RadioButton)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();

						// Refreshing the emptied grid removes rows left by the previous component
						// instead of leaving them visible.
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						eventGrid.Item.Clear();

						//判断属性值
						if ( m_Rb.ClickEvent == null )
						{
							// Only the two event strings of the RadioButton are normalized; it has
							// no action fields here.
							m_Rb.ClickEvent = "";
						}
						if ( m_Rb.DoubleEvent == null )
						{
							m_Rb.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Rb.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Rb.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 饼
					else if ( type.Name.Equals("Pie") )
					{//如果是Pie控件
						// Pie extends the six-row shape layout with a seventh row for angleName.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Pie\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Pie wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Pie m_Pie = (Library.Pie)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();

						//底色
						string color;
						if ( m_Pie.FillColorName != null && m_Pie.FillColorName != "")
						{
							// Packed fill colour string for the Pie, or "" when no name is stored.
							color = "#" + m_Pie.FillColorName + "#" + m_Pie.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_Pie.FillColorName = "";
						}

						//判断属性值
						if ( m_Pie.xName == null ) m_Pie.xName = "";			
						if ( m_Pie.yName == null ) m_Pie.yName = "";			
						if ( m_Pie.widthName == null ) m_Pie.widthName = "";			
						if ( m_Pie.heightName == null ) m_Pie.heightName = "";			
						if ( m_Pie.visibleName == null ) m_Pie.visibleName = "";			
						// angleName is normalized like the other fields because it backs the extra
						// angle row.
						if ( m_Pie.angleName == null ) m_Pie.angleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Pie.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Pie.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Pie.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Pie.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Pie.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						// The angle row comes after the fill colour row and gets the same action
						// click handler.
						actionGrid.Item.Add("旋转角度","" + m_Pie.angleName , false, "角度","角度变化",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Pie event rows follow the usual click and double-click pattern.
						eventGrid.Item.Clear();

						//判断属性值
						if ( m_Pie.ClickEvent == null )
						{
							m_Pie.ClickEvent = "";
						}
						if ( m_Pie.DoubleEvent == null )
						{
							m_Pie.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Pie.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Pie.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 多边形
					else if ( type.Name.Equals("Polygon") )
					{//如果是Polygon控件
						// Polygon uses the six-row shape layout plus the two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Polygon\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Polygon wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
						
						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Polygon m_Polygon = (Library.Polygon)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();

						//底色
						string color;
						if ( m_Polygon.FillColorName != null && m_Polygon.FillColorName != "")
						{
							// Same "#name#ARGB#" packing as the other shapes.
							color = "#" + m_Polygon.FillColorName + "#" + m_Polygon.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_Polygon.FillColorName = "";
						}

						//判断属性值
						if ( m_Polygon.xName == null ) m_Polygon.xName = "";			
						// Null fields of the Polygon become "" before display.
						if ( m_Polygon.yName == null ) m_Polygon.yName = "";			
						if ( m_Polygon.widthName == null ) m_Polygon.widthName = "";			
						if ( m_Polygon.heightName == null ) m_Polygon.heightName = "";			
						if ( m_Polygon.visibleName == null ) m_Polygon.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Polygon.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Polygon.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Polygon.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Polygon.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Polygon.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// The event grid is cleared and refilled for the Polygon.
						eventGrid.Item.Clear();

						//判断属性值
						if ( m_Polygon.ClickEvent == null )
						{
							m_Polygon.ClickEvent = "";
						}
						if ( m_Polygon.DoubleEvent == null )
						{
							m_Polygon.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Polygon.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Polygon.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 线
					else if ( type.Name.Equals("Lines") )
					{//如果是Lines控件
						// Lines uses the six-row shape layout, including a fill colour row, plus
						// the two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Lines\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The Lines wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.Lines m_Lines = (Library.Lines)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//底色
						string color;
						if ( m_Lines.FillColorName != null && m_Lines.FillColorName != "")
						{
							// Packed fill colour for Lines, empty when no name is stored.
							color = "#" + m_Lines.FillColorName + "#" + m_Lines.newFillColor.ToArgb().ToString() + "#";
						}
						else
						{
							color = "";
							m_Lines.FillColorName = "";
						}

						//判断属性值
						if ( m_Lines.xName == null ) m_Lines.xName = "";			
						// Null fields of Lines become "" on the component.
						if ( m_Lines.yName == null ) m_Lines.yName = "";			
						if ( m_Lines.widthName == null ) m_Lines.widthName = "";			
						if ( m_Lines.heightName == null ) m_Lines.heightName = "";			
						if ( m_Lines.visibleName == null ) m_Lines.visibleName = "";			
																		
						//脚本
						actionGrid.Item.Add("X位置","" + m_Lines.xName , false, "位置","水平位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);//在此阻截点击事件

						actionGrid.Item.Add("Y位置","" + m_Lines.yName , false, "位置","垂直位置",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("宽度","" + m_Lines.widthName , false, "尺寸","水平尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("高度","" + m_Lines.heightName , false, "尺寸","垂直尺寸",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Item.Add("可见","" + m_Lines.visibleName , false, "视觉","是否可见",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
																
						actionGrid.Item.Add("填充色","" + color , false, "填充色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Lines event rows are rebuilt from ClickEvent and DoubleEvent.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_Lines.ClickEvent == null )
						{
							m_Lines.ClickEvent = "";
						}
						if ( m_Lines.DoubleEvent == null )
						{
							m_Lines.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Lines.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Lines.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 图片
					else if ( type.Name.Equals("RotaryImage") )
					{//如果是RotaryImage控件
						// RotaryImage exposes a single action row for rotateName, with no
						// position, size or visibility rows, plus the two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"RotaryImage\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The RotaryImage wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;
                        
						//创建效果属性面板
						Library.RotaryImage m_Rotary = (Library.RotaryImage)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						// Clearing first leaves only the rotation row in the action grid.
						actionGrid.Item.Clear();

						//判断属性值
						if ( m_Rotary.rotateName == null ) m_Rotary.rotateName = "";			
																		
						//脚本
						actionGrid.Item.Add("旋转角度","" + m_Rotary.rotateName , false, "旋转","旋转角度",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						// The rotation row uses the same action click handler as every other
						// action row.
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// The RotaryImage still gets click and double-click event rows.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_Rotary.ClickEvent == null )
						{
							m_Rotary.ClickEvent = "";
						}
						if ( m_Rotary.DoubleEvent == null )
						{
							m_Rotary.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Rotary.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Rotary.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);
					
						eventGrid.Refresh();
					}
					#endregion

					#region 报警条
					else if ( type.Name.Equals("AlarmList") )
					{
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"AlarmList\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
						//创建效果属性面板
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						// AlarmList adds no rows: both grids are cleared and redrawn empty, so
						// rows from a previous component disappear. The main grid still receives
						// its wrapper.
						actionGrid.Item.Clear();
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						eventGrid.Item.Clear();
						// Empty event grid for AlarmList.
						eventGrid.Refresh();
					}
					#endregion

					#region 开关
					else if ( type.Name.Equals("Switch") )
					{
						// Switch has one action row for LinkName plus the two event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Switch\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Switch wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Switch m_Switch = (Library.Switch)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						// Clears the action grid before adding the LinkName row.
						actionGrid.Item.Clear();
						
						//判断属性值
						if ( m_Switch.LinkName == null ) m_Switch.LinkName = "";			
						//脚本
						actionGrid.Item.Add("关联变量","" + m_Switch.LinkName , false, "关联变量","关联变量",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						// The LinkName row routes clicks to the action handler like every other
						// action row.
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Switch event rows are rebuilt after its null strings are normalized
						// below.
						eventGrid.Item.Clear();
						
						//判断属性值
						if ( m_Switch.ClickEvent == null )
						{
							m_Switch.ClickEvent = "";
						}
						if ( m_Switch.DoubleEvent == null )
						{
							m_Switch.DoubleEvent = "";
						}
			
						//脚本
						eventGrid.Item.Add("鼠标单击",m_Switch.ClickEvent , false, "操作","鼠标单击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Item.Add("鼠标双击",m_Switch.DoubleEvent , false, "操作","鼠标双击",true);
						cp = eventGrid.Item[eventGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);

						eventGrid.Refresh();
					}
					#endregion

					#region 日期
					else if ( type.Name.Equals("Date") )
					{
						// Date, like AlarmList and Report, only clears both grids; its editable
						// properties come from the XML list in the main grid.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Date\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Date wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
						//创建效果属性面板
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						actionGrid.Refresh();
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Empty event grid for Date.
						eventGrid.Item.Clear();
						eventGrid.Refresh();
					}
					#endregion

					#region LED
					else if ( type.Name.Equals("Led") )
					{
						// Led has one action row, a fill colour built from LedName, and an event
						// grid left empty.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Led\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Led wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Led m_Led = (Library.Led)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						// Clears the action grid before adding the single fill colour row.
						actionGrid.Item.Clear();
						
						//判断属性值
						if ( m_Led.LedName == null ) m_Led.LedName = "";			
						
						//脚本
						actionGrid.Item.Add("填充色", m_Led.LedName == "" ? "" : "#" + m_Led.LedName + "#" + m_Led.newFillColor.ToArgb() + "#", false, "颜色","填充色",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						eventGrid.Item.Clear();
						// The Led gets no event rows; the grid is only cleared and redrawn.
						eventGrid.Refresh();
						}
					#endregion

					#region 刻度
					else if ( type.Name.Equals("Scale") )
					{
						// Scale has one action row bound to ScaleName and no event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Scale\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Scale wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Scale m_Scale = (Library.Scale)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//判断属性值
						if ( m_Scale.ScaleName == null ) m_Scale.ScaleName = "";			
						
						//脚本
						actionGrid.Item.Add("刻度值","" + m_Scale.ScaleName , false, "刻度","刻度值",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						// The ScaleName row routes clicks to the action handler.
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Empty event grid for Scale.
						eventGrid.Item.Clear();
						eventGrid.Refresh();
					}
					#endregion

					#region 仪表
					else if ( type.Name.Equals("Meter") )
					{
						// Meter is matched by short name but cast to Meters.Meter, not a Library
						// type. Like Scale, it has one action row bound to ScaleName and no event
						// rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Meter\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Meter wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Meters.Meter m_Meter = (Meters.Meter)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//判断属性值
						if ( m_Meter.ScaleName == null ) m_Meter.ScaleName = "";			
						
						//脚本
						actionGrid.Item.Add("指针值","" + m_Meter.ScaleName , false, "指针","指针值",true);
						// The single ScaleName row routes clicks to the action handler.
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Empty event grid for Meter.
						eventGrid.Item.Clear();
						eventGrid.Refresh();
					}
					#endregion

					#region 曲线
					else if ( type.Name.Equals("Curve") )
					{
						// Curve has one action row bound to its ScaleName field and no event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Curve\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Curve wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Library.Curve m_Curve = (Library.Curve)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//判断属性值
						if ( m_Curve.ScaleName == null ) m_Curve.ScaleName = "";			
						
						//脚本
						actionGrid.Item.Add("曲线变量","" + m_Curve.ScaleName , false, "曲线变量","曲线变量",true);
						// The Curve's single row routes clicks to the action handler.
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Empty event grid for Curve.
						eventGrid.Item.Clear();
						eventGrid.Refresh();
						}
					#endregion

					#region 报表
					else if ( type.Name.Equals("Report") )
					{
						// Report only clears both grids; its wrapper still reaches the main grid
						// at the end.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Report\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Report wrapper is stored at this component's index.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Empty event grid for Report.
						eventGrid.Item.Clear();
						eventGrid.Refresh();
					}
					#endregion

					#region 温度
					else if ( type.Name.Equals("Temperature") )
					{
						// Temperature is cast to Temperature.Temperature and, like Scale, Meter
						// and Curve, gets one ScaleName action row and no event rows.
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"Temperature\"]");//找相关组件节点
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");//找该组件的属性列表
						// The Temperature wrapper goes into its slot in objects.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						PropertyGridEx.CustomProperty cp = null;

						//创建效果属性面板
						Temperature.Temperature m_Temperature = (Temperature.Temperature)oSelComponent;
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						
						//判断属性值
						if ( m_Temperature.ScaleName == null ) m_Temperature.ScaleName = "";			
						
						//脚本
						actionGrid.Item.Add("温度值","" + m_Temperature.ScaleName , false, "温度值","温度值",true);
						cp = actionGrid.Item[actionGrid.Item.Count-1];
						// The temperature row routes clicks to the action handler.
						cp.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
						actionGrid.Refresh();
						
						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						// Empty event grid for Temperature.
						eventGrid.Item.Clear();
						eventGrid.Refresh();
					}
					#endregion

					#region 用户控件
					else if ( type.Name.Equals("UserControl") )
					{
						// A UserControl overrides the count-based flags, setting single true and
						// multiple false. Since nothing later resets them, they end this way
						// whenever any selected component has that short name, whatever the count.
						bOneComponentSelected = true;
						bMoreComponentSelected = false ;
						XmlNode xn = mXDoc.SelectSingleNode("Components/Component[@Name=\"UserControl\"]");
						XmlNodeList xnl = xn.SelectNodes("Propertys/Property");
						// The UserControl wrapper is stored at this component's index like the
						// others.
						objects[index] = new CustomProperty(oSelComponent, xnl);//叠加选中组件

						//创建效果属性面板
						var actionGrid = m_actionWindow.propertyGrid;
						actionGrid.ShowCustomProperties = true;
						actionGrid.Item.Clear();
						// No action rows for a UserControl; the grid is cleared and redrawn empty.
						actionGrid.Refresh();

						//创建事件属性面板
						var eventGrid = m_eventWindow.propertyGrid;
						eventGrid.ShowCustomProperties = true;
						eventGrid.Item.Clear();
						// No event rows either; both panels end empty for a UserControl.
						eventGrid.Refresh();
					}
					#endregion

					// Runs after every branch and also when none matched, keeping objects aligned
					// with selection order.
					index++;//索引增加
				}//遍历完组件
				// The main grid receives every wrapper in one assignment, including any null slot
				// left by an unmatched component. With several objects a PropertyGrid shows only
				// the properties they share; with none, the grid is left with nothing selected.
				mainGrid.SelectedObjects = objects;
			}//如果选择发生变化

		}//选择变化
	}//类结束
}//命名空间结束
