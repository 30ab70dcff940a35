using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Host
{
    /// <summary>
    /// Keeps the undo units that the design surface records, so that the edit menu can undo and
    /// redo them one at a time.
    /// </summary>
    public class UndoEngineExt : UndoEngine
    {
        private Stack<UndoUnit> undoStack = new Stack<UndoUnit>();
        private Stack<UndoUnit> redoStack = new Stack<UndoUnit>();

        public UndoEngineExt(IServiceProvider provider) : base(provider)
        {
        }

        public void Undo()
        {
            if (undoStack.Count > 0)
            {
                UndoUnit unit = undoStack.Pop();
                unit.Undo();
                redoStack.Push(unit);
            }
        }

        // An undo unit toggles: undoing it a second time redoes it.
        public void Redo()
        {
            if (redoStack.Count > 0)
            {
                UndoUnit unit = redoStack.Pop();
                unit.Undo();
                undoStack.Push(unit);
            }
        }

        protected override void AddUndoUnit(UndoUnit unit)
        {
            undoStack.Push(unit);
            redoStack.Clear();
        }
    }
}
