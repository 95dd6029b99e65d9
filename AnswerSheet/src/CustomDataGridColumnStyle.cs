/*
 * Two column styles for the Windows Forms DataGrid. The combo column stores a list index as an
 * Int32 and paints the matching item's text. Edit lays one shared ComboBox over the cell, and the
 * ComboBox's SelectedIndexChanged handler marks the row as edited. Commit writes the index back
 * only if the user changed the selection on that same row; Abort and ConcedeFocus discard the
 * change. The bool column hooks the grid's MouseDown and MouseUp so that a left press in one of
 * its cells makes the next Edit for that row flip the value at once, and it neither writes nor
 * draws a check box for DBNull cells.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomDataGridColumnStyle
{
    /// <summary>
    /// 用下拉框编辑的列。数据源中存的是整数（下拉框中项的下标），单元格显示对应项的文字；
    /// 编辑时在单元格上显示下拉框，提交时把 SelectedIndex 作为 Int32 写回数据源。
    /// </summary>
    public class DataGridComboBoxColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// One ComboBox serves every row. It is added to the grid's Controls the first time a
        /// visible, editable cell is edited, and only moved and shown after that.
        /// </summary>
        private ComboBox cboEditor;        //编辑用的下拉框
        /// <summary>
        /// Set by Edit and reset to -1 by Commit, Abort and ConcedeFocus. Commit writes only when
        /// its rowNum equals this, and the change handler ignores selections while it is -1.
        /// </summary>
        private int intEditRow = -1;       //正在编辑的行，-1 表示没有
        private bool bleChanged = false;   //用户是否改变了选择
        /// <summary>
        /// Raised around the SelectedIndex assignment in Edit, because setting SelectedIndex fires
        /// SelectedIndexChanged and that must not count as a user change.
        /// </summary>
        private bool bleLoading = false;   //正在把单元格的值装入下拉框（不算用户修改）

        /// <summary>
        /// 构造函数
        /// </summary>
        public DataGridComboBoxColumn()
        {
            cboEditor = new ComboBox();
            // DropDownList stops typing, so SelectedIndex is either -1 or the index of a listed
            // item.
            cboEditor.DropDownStyle = ComboBoxStyle.DropDownList;
            cboEditor.Visible = false;
            cboEditor.SelectedIndexChanged += new EventHandler(cboEditor_SelectedIndexChanged);
        }

        /// <summary>
        /// 编辑用的下拉框，项的下标就是存入数据源的值
        /// </summary>
        public ComboBox ComboBox
        {
            // Callers fill the items through this property. The item order defines the stored
            // numbers, so reordering items changes how existing data is shown.
            get { return cboEditor; }
        }

        /// <summary>
        /// 开始编辑：在单元格上显示下拉框，并选中与单元格的值对应的项
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            // State is reset before the read-only check, so a change flag left from an earlier row
            // can never be committed against this one.
            intEditRow = rowNum;
            bleChanged = false;

            DataGrid dgdGrid = this.DataGridTableStyle == null ? null : this.DataGridTableStyle.DataGrid;
            // A column not yet in a grid, any of the three read-only levels, or a hidden cell
            // shows no editor. bleChanged stays false, so the following Commit writes nothing.
            if (dgdGrid == null || readOnly || this.ReadOnly || this.DataGridTableStyle.ReadOnly || !cellIsVisible)
            {
                HideComboBox();
                return;
            }
            if (cboEditor.Parent != dgdGrid)
            {
                dgdGrid.Controls.Add(cboEditor);
            }

            bleLoading = true;
            // A value with no matching item gives -1, which leaves nothing selected. For example,
            // a value of 5 with 4 items gives -1.
            cboEditor.SelectedIndex = GetItemIndex(GetColumnValueAtRow(source, rowNum));
            bleLoading = false;

            // The editor takes the cell's position and its width minus one pixel, but keeps the
            // ComboBox's own height.
            cboEditor.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, cboEditor.Height);
            cboEditor.Visible = true;
            cboEditor.BringToFront();
            cboEditor.Focus();
        }

        /// <summary>
        /// 提交：用户改变了选择时，把 SelectedIndex（Int32）写回数据源；从不写入空字符串
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // SelectedIndex is read before the state is cleared and the box hidden. Example: the
            // user picks item 2 while row 3 is edited; Commit(…, 3) writes 2, while Commit(…, 4)
            // writes nothing.
            int intIndex = cboEditor.SelectedIndex;
            bool bleWrite = bleChanged && rowNum == intEditRow && intIndex >= 0;
            bleChanged = false;
            intEditRow = -1;
            HideComboBox();

            // int.Equals(object) is true only for a boxed Int32 of the same value. A stored string
            // "2" or a long 2 therefore counts as different and is rewritten as Int32 2.
            if (bleWrite && !intIndex.Equals(GetColumnValueAtRow(dataSource, rowNum)))
            {
                try
                {
                    SetColumnValueAtRow(dataSource, rowNum, intIndex);
                }
                catch
                {
                    // The exception is dropped and false is returned to the grid, while the editor
                    // stays hidden and the edit state stays cleared.
                    return false;
                }
                // Repaints so the cell shows the newly chosen item's text.
                Invalidate();
            }
            return true;
        }

        /// <summary>
        /// 放弃编辑
        /// </summary>
        protected override void Abort(int rowNum)
        {
            bleChanged = false;
            intEditRow = -1;
            HideComboBox();
        }

        /// <summary>
        /// 表格要求本列交出焦点时隐藏下拉框。表格结束编辑时先 Commit 后 ConcedeFocus，
        /// 取消编辑时只调用 ConcedeFocus，所以这里放弃尚未提交的选择
        /// </summary>
        protected override void ConcedeFocus()
        {
            bleChanged = false;
            intEditRow = -1;
            HideComboBox();
            base.ConcedeFocus();
        }

        /// <summary>
        /// 画单元格：显示与值对应的项文字
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // Null and DBNull show NullText, a valid index shows its item text, and any other
            // value shows its own ToString, so out-of-range numbers stay visible.
            PaintText(g, bounds, GetItemText(GetColumnValueAtRow(source, rowNum)), backBrush, foreBrush, alignToRight);
        }

        /// <summary>
        /// 画单元格（使用表格样式的颜色）
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            PaintText(g, bounds, GetItemText(GetColumnValueAtRow(source, rowNum)), alignToRight);
        }

        /// <summary>
        /// 用户改变选择时通知表格：本行正在编辑
        /// </summary>
        private void cboEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ColumnStartedEditing needs the grid, so changes are ignored outside an edit, while
            // loading, or when the column has no grid.
            if (bleLoading || intEditRow < 0 || this.DataGridTableStyle == null || this.DataGridTableStyle.DataGrid == null)
            {
                return;
            }
            bleChanged = true;
            ColumnStartedEditing(cboEditor);
        }

        /// <summary>
        /// 隐藏下拉框；下拉框有焦点时先把焦点还给表格
        /// </summary>
        private void HideComboBox()
        {
            // The early return lets Commit and then ConcedeFocus both call this without effect the
            // second time.
            if (!cboEditor.Visible)
            {
                return;
            }
            // Focus goes back to the parent grid before the focused ComboBox is hidden.
            if (cboEditor.Focused && cboEditor.Parent != null)
            {
                cboEditor.Parent.Focus();
            }
            cboEditor.Visible = false;
        }

        /// <summary>
        /// 由单元格的值求下拉框中项的下标，无对应项时返回 -1
        /// </summary>
        private int GetItemIndex(object p_Value)
        {
            if (p_Value == null || p_Value is DBNull)
            {
                return -1;
            }
            int intIndex;
            // Parsing the ToString lets numeric strings and other integer types map to items. With
            // 3 items, the value 3 falls outside 0..2 and gives -1.
            if (int.TryParse(p_Value.ToString(), out intIndex) && intIndex >= 0 && intIndex < cboEditor.Items.Count)
            {
                return intIndex;
            }
            return -1;
        }

        /// <summary>
        /// 由单元格的值求要显示的文字
        /// </summary>
        private string GetItemText(object p_Value)
        {
            if (p_Value == null || p_Value is DBNull)
            {
                return this.NullText;
            }
            int intIndex = GetItemIndex(p_Value);
            // ComboBox.GetItemText applies the box's DisplayMember, so the cell shows the same
            // text as the drop-down list.
            return intIndex < 0 ? p_Value.ToString() : cboEditor.GetItemText(cboEditor.Items[intIndex]);
        }
    }

    /// <summary>
    /// 选项勾选框列。单击一次即切换勾选；只会写入 true/false，从不写入 DBNull；
    /// 值为 DBNull 的单元格（本题没有这个选项）显示为空白，并且只读。
    /// </summary>
    public class DataGridBoolColumnInherit : DataGridBoolColumn
    {
        /// <summary>
        /// Kept so that the handlers can be removed from the old grid when the column moves to
        /// another grid or leaves it.
        /// </summary>
        private DataGrid dgdGrid = null;   //本列所在的表格
        /// <summary>
        /// Set by MouseDown, consumed by Edit and cleared again by MouseUp.
        /// </summary>
        private int intClickRow = -1;      //鼠标刚在本列按下的行，-1 表示没有

        /// <summary>
        /// 构造函数
        /// </summary>
        public DataGridBoolColumnInherit()
        {
            // With AllowNull false the base column offers only the true and false states.
            this.AllowNull = false;
        }

        /// <summary>
        /// 本列放入表格时，挂上表格的鼠标事件，用来识别单击
        /// </summary>
        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            // The same grid is not hooked twice, which would make each press run the handlers
            // twice.
            if (dgdGrid == value)
            {
                return;
            }
            if (dgdGrid != null)
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method.
                dgdGrid.MouseDown -= new MouseEventHandler(dgdGrid_MouseDown);
                dgdGrid.MouseUp -= new MouseEventHandler(dgdGrid_MouseUp);
            }
            dgdGrid = value;
            if (dgdGrid != null)
            {
                dgdGrid.MouseDown += new MouseEventHandler(dgdGrid_MouseDown);
                dgdGrid.MouseUp += new MouseEventHandler(dgdGrid_MouseUp);
            }
        }

        /// <summary>
        /// 开始编辑。由鼠标单击引起时立即切换勾选，这样单击一次就生效
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            if (rowNum == intClickRow)
            {
                // The press is cleared at once, so it can toggle the value only once.
                intClickRow = -1;
                bool bleReadOnly = readOnly || this.ReadOnly || (this.DataGridTableStyle != null && this.DataGridTableStyle.ReadOnly);
                if (!bleReadOnly && !IsNullCell(source, rowNum))
                {
                    // Any value other than TrueValue counts as unchecked, so FalseValue becomes
                    // TrueValue and TrueValue becomes FalseValue.
                    bool bleChecked = object.Equals(GetColumnValueAtRow(source, rowNum), this.TrueValue);
                    // The write goes through the override below, which skips DBNull cells and
                    // unchanged values.
                    SetColumnValueAtRow(source, rowNum, bleChecked ? this.FalseValue : this.TrueValue);
                    if (dgdGrid != null)
                    {
                        dgdGrid.Invalidate(); //同一行的标准答案和其他选项也可能随之改变
                    }
                }
            }
            // The base Edit runs whether or not a toggle happened.
            base.Edit(source, rowNum, bounds, readOnly, displayText, cellIsVisible);
        }

        /// <summary>
        /// 写入值：DBNull 单元格只读，DBNull 从不写入，值没有变化时也不写
        /// </summary>
        protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
        {
            if (IsNullCell(source, rowNum) || value == null || value is DBNull || object.Equals(value, this.NullValue))
            {
                return;
            }
            // Writing the current value again does nothing.
            if (object.Equals(GetColumnValueAtRow(source, rowNum), value))
            {
                return;
            }
            base.SetColumnValueAtRow(source, rowNum, value);
        }

        /// <summary>
        /// 画单元格：按单元格的值画勾选框（Mono 的基类把第 0 行当作正在编辑的行，总画成未勾选）；
        /// DBNull 单元格只画背景和网格线，显示为空白
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // The background is filled first, so a null cell shows only background and grid lines.
            g.FillRectangle(backBrush, bounds);
            if (!IsNullCell(source, rowNum))
            {
                // A 13×13 box is centred in the cell. For a 40×20 cell at (0,0), x=(40-13)/2=13
                // and y=(20-13)/2=3 with integer division.
                ControlPaint.DrawCheckBox(g, new Rectangle(bounds.X + (bounds.Width - 13) / 2, bounds.Y + (bounds.Height - 13) / 2, 13, 13),
                    object.Equals(GetColumnValueAtRow(source, rowNum), this.TrueValue) ? ButtonState.Checked : ButtonState.Normal);
            }
            // Grid lines are drawn only for the solid style, along the bottom and right edges one
            // pixel inside bounds.
            if (this.DataGridTableStyle != null && this.DataGridTableStyle.GridLineStyle == DataGridLineStyle.Solid)
            {
                using (Pen penLine = new Pen(this.DataGridTableStyle.GridLineColor))
                {
                    g.DrawLine(penLine, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(penLine, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                }
            }
        }

        /// <summary>
        /// 单元格是否为 DBNull（或不存在的行）
        /// </summary>
        private bool IsNullCell(CurrencyManager p_Source, int p_RowNum)
        {
            // A row index outside 0..Count-1 counts as a null cell, so nothing is drawn, toggled
            // or written for it.
            if (p_RowNum < 0 || p_RowNum >= p_Source.Count)
            {
                return true;
            }
            object objValue = GetColumnValueAtRow(p_Source, p_RowNum);
            return objValue == null || objValue is DBNull || object.Equals(objValue, this.NullValue);
        }

        /// <summary>
        /// 记下鼠标在本列哪一行按下；表格随后调用 Edit 时据此切换勾选
        /// </summary>
        private void dgdGrid_MouseDown(object sender, MouseEventArgs e)
        {
            intClickRow = -1;
            if (e.Button != MouseButtons.Left || this.DataGridTableStyle == null)
            {
                return;
            }
            // Only a left press on a cell whose column index equals this column's position in
            // GridColumnStyles records a row.
            DataGrid.HitTestInfo htiHit = dgdGrid.HitTest(e.X, e.Y);
            if (htiHit.Type == DataGrid.HitTestType.Cell
                && htiHit.Column == this.DataGridTableStyle.GridColumnStyles.IndexOf(this))
            {
                intClickRow = htiHit.Row;
            }
        }

        /// <summary>
        /// 鼠标抬起后单击已处理完，清除记录
        /// </summary>
        private void dgdGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the press, so a later Edit not caused by a click will not
            // toggle.
            intClickRow = -1;
        }
    }
}
