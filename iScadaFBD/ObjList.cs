/*
 * Holds the diagram's objects in paint order and handles selection, hit testing, deletion and
 * cloning. Draw first moves the highest-index selected object to the end, so it is painted on top.
 * Deleting a function block takes two steps that share tempList: GetConnection queues the block's
 * edges, and DeleteConnection removes those edges and frees their nodes. Deleting blocks also
 * closes the gap in execution order and lowers the global order counter by one for each block.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaFBD
{
    /// <summary> 用来管理 DrawObject 的类
    /// </summary>

    [Serializable]
    public class ObjList
    {
        /// <summary>
        /// Index order is paint order: later entries are drawn over earlier ones.
        /// </summary>
        private ArrayList objList;			//存储图形对象链表
        /// <summary>
        /// Filled by GetConnection and emptied at the end of each DeleteConnection call.
        /// </summary>
        private ArrayList tempList;			//存储待删除的边链表
        public ObjList()
        {
            objList = new ArrayList();
            tempList = new ArrayList();
        }

        public void AddObject(DrawObject o)		//添加对象
        {
            objList.Add(o);
        }

        public int Count()	//对象个数
        {
            return objList.Count;
        }

        public void Draw(Graphics g, DrawArea drawArea)	//画每个对象
        {
            // Only one selected object moves; when several are selected, the others keep their
            // places.
            MoveSelectionToFront();
            int objCount = objList.Count;
            DrawObject o;

            for (int i = 0; i <= objCount - 1; i++)
            {
                o = (DrawObject)objList[i];
                o.Draw(g, drawArea);

                if (o.Selected == true)			//如果被选取，给出跟踪指示
                {
                    o.DrawTracker(g, drawArea);
                }
            }
        }

        public DrawObject this[int index]	//根据下标返回对象
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index >= 0 && index < objList.Count)
                    return (DrawObject)objList[index];
                else
                    return null;
            }
        }

        public int SelectionCount				//选取个数
        {
            get
            {
                int numSel = 0;
                DrawObject o;

                foreach (object listEntry in objList)
                {
                    o = (DrawObject)listEntry;
                    if (o.Selected == true)
                        numSel += 1;
                }
                return numSel;
            }
        }

        public DrawObject GetSelectedObject(int index)		//从图元链表中返回已选图元
        {
            // Starts at -1 so the first selected object found matches index 0. The index counts
            // selected objects only, in list order.
            int numSel = -1;
            DrawObject o;

            foreach (object listEntry in objList)
            {
                o = (DrawObject)listEntry;
                if (o.Selected == true)		//只要搜索到一个被选的对象
                {
                    numSel += 1;
                    if (numSel == index)
                        return o;
                }
            }
            return null;
        }

        public DrawObject GetSelectedObject(Point point)	//根据坐标搜索图像链表，返回所选图元
        {
            // Returns the first hit in list order, which is the lowest-painted object under the
            // point, not the topmost.
            foreach (object listEntry in objList)
            {
                DrawObject o = (DrawObject)listEntry;
                if (o.PointInObject(point))
                    return o;
            }

            return null;
        }

        public void SelectInRectangle(Rectangle rectangle)		//选择所有区域内对象
        {
            // The old selection is cleared first, so afterwards only objects touching the
            // rectangle are selected.
            UnselectAll();
            foreach (object listEntry in objList)
            {
                DrawObject o = (DrawObject)listEntry;
                if (o.IntersectsWith(rectangle))
                    o.Selected = true;
            }
        }

        public void UnselectAll()				//不选所有对象
        {
            foreach (object listEntry in objList)
            {
                DrawObject o = (DrawObject)listEntry;
                o.Selected = false;
            }
        }

        public void SelectAll()				//选择所有对象
        {
            foreach (object listEntry in objList)
            {
                DrawObject o = (DrawObject)listEntry;
                o.Selected = true;
            }
        }

        public void MoveSelectionToFront()		//将选择对象在图层中移动到最前
        {
            // The index scan runs from the end, so the last selected object is moved. The index is
            // recomputed on each call but cannot change before RemoveAt.
            if (GetSelectedObjectIndex() >= 0)
            {
                DrawObject o = (DrawObject)objList[GetSelectedObjectIndex()]; ;
                objList.RemoveAt(GetSelectedObjectIndex());
                objList.Add(o);
            }
        }

        public int GetSelectedObjectIndex()	//返回被选对象索引
        {
            int objCount = objList.Count;
            // Scanning backwards returns the highest selected index, or -1 when nothing is
            // selected.
            for (int i = objCount - 1; i >= 0; i += -1)
            {
                DrawObject o = (DrawObject)objList[i];
                if (o.Selected == true)
                    return i;
            }
            return -1;
        }

        public void GetConnection(FBObject o)	//查询所有与图元相连的边
        {
            // Each attached edge is matched by reference against objList and queued in tempList;
            // an edge missing from objList is not queued.
            int numAttach = o.AttachConnections.Count;
            for (int i = 0; i <= numAttach - 1; i++)
            {
                int allCount = objList.Count;
                Connection attachObj = (Connection)o.AttachConnections[i];
                for (int j = 0; j <= allCount - 1; j++)
                {
                    Connection allObj;
                    if (((DrawObject)objList[j]).ObjectType == GlobalParam.ObjectType.Connection)
                    {
                        allObj = (Connection)objList[j];
                        if (allObj == attachObj)
                        {
                            this.tempList.Add(allObj);
                        }
                    }
                }
            }
            // Removing the head numAttach times empties the block's edge list, so the block no
            // longer refers to the queued edges.
            for (int k = 0; k <= numAttach - 1; k++)
            {
                o.AttachConnections.RemoveAt(0);
            }
        }

        public void DeleteConnection()		//成对删除与图元相连的边
        {
            // Both loops run backwards so RemoveAt(j) does not shift entries still to be visited.
            // If two deleted blocks shared an edge, it is queued twice, but the second match finds
            // it already gone, so ResetNode runs once.
            for (int i = tempList.Count - 1; i >= 0; i += -1)
            {
                for (int j = objList.Count - 1; j >= 0; j += -1)
                {
                    Connection allObj, attachObj;
                    if (((DrawObject)objList[j]).ObjectType == GlobalParam.ObjectType.Connection)
                    {
                        allObj = (Connection)objList[j];
                        attachObj = (Connection)tempList[i];
                        if (allObj == attachObj)
                        {
                            // Nodes are reset while the edge is still reachable, then the edge is
                            // removed.
                            this.ResetNode(allObj);
                            objList.RemoveAt(j);
                        }
                    }
                }
            }
            tempList.Clear();
        }

        /// <summary>
        /// Frees both endpoints of an edge. The output node is only decremented when its count is
        /// above zero, so its count never goes negative, and stays linked while other edges use it.
        /// The input node is always unlinked.
        /// </summary>
        public void ResetNode(Connection connect)	//当边删除的时候重置与之相连接的两个端点
        {
            FBObject fromObj = connect.AttachFromFB;
            FBObject toObj = connect.AttachToFB;
            // AttachFromNode and AttachToNode serve as indices into the blocks' output and input
            // port lists.
            OutNodeObject outObj = (OutNodeObject)fromObj.OutNodeList[connect.AttachFromNode];//输出端点
            if (outObj.ConnectionCount > 0)
            {
                outObj.ConnectionCount -= 1;
                outObj.Linked = outObj.ConnectionCount > 0;
                fromObj.AttachConnections.Remove(connect);
            }

            InNodeObject inObj = (InNodeObject)toObj.InNodeList[connect.AttachToNode];//输入端点
            inObj.Linked = false;
            toObj.AttachConnections.Remove(connect);
        }

        public bool FBIsInList(FBObject fb)	//判断所选图元是否存在
        {
            bool inList = false;
            int objCount = objList.Count;
            for (int i = 0; i <= objCount - 1; i++)
            {
                // Only function blocks are compared, and by ID, so a different object with the
                // same ID counts as present.
                if (((DrawObject)objList[i]).ObjectType == GlobalParam.ObjectType.FunctionBlock)
                {
                    FBObject listFB = (FBObject)objList[i];
                    if (listFB.ID == fb.ID)
                    {
                        inList = true;
                        break;
                    }
                }
            }
            return inList;
        }

        public void RemoveAll()
        {
            // Only objList is cleared; tempList and the global order counter are left as they are.
            this.objList.Clear();
        }

        /// <summary>
        /// Closes the gap left by removing the block with order deletedOrder. For example, deleting order 3
        /// out of 1..5 leaves 1,2,3,4.
        /// </summary>
        public void Exeorder(int deletedOrder)
        {
            int objCount = objList.Count;
            for (int i = objCount - 1; i >= 0; i += -1)
            {
                FBObject o;
                // Connections carry no execution order and are skipped.
                if (((DrawObject)objList[i]).ObjectType == GlobalParam.ObjectType.FunctionBlock)
                {
                    o = (FBObject)objList[i];
                    if (o.ExecuteOrder > deletedOrder)
                    {
                        o.ExecuteOrder -= 1;
                    }
                }
            }
        }

        public bool DeleteFB()		//删除功能块
        {
            bool deleted = false;
            int objCount = objList.Count;
            // The backwards loop keeps RemoveAt(i) from shifting entries not yet checked. Every
            // selected entry is cast to FBObject.
            for (int i = objCount - 1; i >= 0; i += -1)
            {
                if (((DrawObject)objList[i]).Selected)
                {
                    FBObject o = (FBObject)objList[i];
                    // Renumbering runs before removal. For example, deleting order 2 of 1..4
                    // shifts 3 and 4 down to 2 and 3, and the global counter drops by one.
                    Exeorder(o.ExecuteOrder);
                    GlobalParam.order -= 1;
                    objList.RemoveAt(i);
                    deleted = true;
                }
            }
            return deleted;
        }

        public bool DeleteSelection()		//删除选择对象
        {
            bool deleted = false;
            int objCount = objList.Count;
            for (int i = objCount - 1; i >= 0; i += -1)
            {
                if (((DrawObject)objList[i]).Selected)
                {
                    // A block is not removed here: its edges are queued, and the block stays
                    // selected so DeleteFB removes it.
                    if (((DrawObject)objList[i]).ObjectType == GlobalParam.ObjectType.FunctionBlock)	//如果删除对象是功能模块,连带删除与之相关的各条边
                    {
                        GetConnection((FBObject)objList[i]);
                    }
                    else
                    {
                        // Selected objects that are neither blocks nor connections are removed
                        // without any node reset.
                        if (((DrawObject)objList[i]).ObjectType == GlobalParam.ObjectType.Connection)	//如果删除的是边,首先重值与边相连的两个端点的属性
                        {
                            Connection o = (Connection)objList[i];
                            ResetNode(o);
                        }
                        // Safe because the loop runs from the end of the list.
                        objList.RemoveAt(i);
                    }

                    deleted = true;
                }
            }
            // Removes the queued edges of the selected blocks and frees the nodes at their far
            // ends.
            DeleteConnection();
            // Deletion happens in passes: edges first, then the selected function blocks. Calling
            // DeleteFB last means any selected object still in the list is a block, so the cast
            // there holds. The result is true when either pass deleted something.
            deleted = DeleteFB() || deleted;	//每次删除图元都会导致fblist里面的FB重排,再次删除必须重新查询 
            return deleted;
        }

        public void Clone(DrawArea drawArea)	//克隆功能块
        {
            // The count is read before any selection changes, so it matches the objects gathered
            // below.
            int numSelect = SelectionCount;
            Point newPoint;				//克隆后的功能块位置
            string strCopyType;

            ArrayList selectedObjects = new ArrayList();	//t创建临时链表装克隆的FB
            selectedObjects.Clear();

            // The selection is copied into selectedObjects first, so deselecting a source or adding a
            // selected clone does not change which objects the loop visits.
            for (int i = 0; i <= numSelect - 1; i ++)
                selectedObjects.Add(GetSelectedObject(i));
            for (int i = 0; i <= numSelect - 1; i ++)
            {
                DrawObject o = (DrawObject)selectedObjects[i];
                // A copy is offset 10 pixels right and down; for example, a block at (100,50) is
                // cloned at (110,60).
                newPoint = new Point(o.FBRect.X + 10, o.FBRect.Y + 10);
                o.Selected = false;
                // The kind is chosen by runtime class name. Only AND_FB produces a copy; other
                // selected objects are just deselected.
                strCopyType = o.GetType().Name;

                if (strCopyType == "AND_FB")
                {
                    // ActivedFBType is switched to AND for the construction and reset to POINTER
                    // once, after the loop.
                    drawArea.ActivedFBType = GlobalParam.FBType.AND;
                    // The clone is constructed from the point and drawing area only, so nothing of
                    // the source except its position carries over. The new block is left selected
                    // in place of the source.
                    AND_FB andFBcopy = new AND_FB(newPoint, drawArea);
                    andFBcopy.Selected = true;
                    objList.Add(andFBcopy);
                }
              
            }
            drawArea.ActivedFBType = GlobalParam.FBType.POINTER;
        }//克隆结束
    }
}
