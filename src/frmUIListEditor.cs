/*
 * Provides a modal dialog for editing an ordered list of strings. Callers fill it through
 * ListData, which copies the strings into _listItems and rebuilds the list box. Add, Delete, the
 * up and down buttons and drag-and-drop each change _listItems first and then rebuild the box, so
 * list box indices always match ArrayList indices. Reading ListData copies the current order back
 * out as a string array. OK and Cancel close the form, and ShowDialogEx returns the DialogResult
 * set on the button that was pressed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataReports
{
	/// <summary>
	/// UI List editor dialog 
	/// </summary>
	public class frmUIListEditor : Form, IListEditorDialog
	{
		internal Button cbCancel;
		internal Button cbOK;
		internal Button cbMoveDown;
		internal Button cbMoveUp;
		internal Button cbDelete;
		internal Button cbAdd;
		private Label label1;
		private Label label2;

		/// <summary>
		/// Set of basic components
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the items in display order; the getter casts each element to string.
		/// </summary>
		private ArrayList _listItems;

		private TextBox tbxNewItem;

		public bool OK;

		private DoubleBufferListBox listBox;

		/// <summary>
		/// Set by lbGroupOrderMouseDown and read by OrderGroup together with _dropIndex.
		/// </summary>
		private int _dragIndex;

		private int _dropIndex;

		/// <summary>
		/// Double buffering and painting only in WM_PAINT cut flicker when the owner-drawn rows are
		/// repainted after each rebuild.
		/// </summary>
		internal class DoubleBufferListBox : System.Windows.Forms.ListBox
		{
			internal DoubleBufferListBox()
			{
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				this.SetStyle(ControlStyles.DoubleBuffer, true);
				this.SetStyle(ControlStyles.ResizeRedraw, true);
			}
		}

		public frmUIListEditor()
		{
			_listItems = new ArrayList();

			InitializeComponent();
			InitializeListBox();

			// Load rebuilds the box again, so items set through ListData before showing are
			// displayed.
			this.Load+=new EventHandler(frmUIListEditor_Load);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
		    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmUIListEditor));
		    this.cbCancel = new System.Windows.Forms.Button();
		    this.cbOK = new System.Windows.Forms.Button();
		    this.cbDelete = new System.Windows.Forms.Button();
		    this.cbAdd = new System.Windows.Forms.Button();
		    this.cbMoveDown = new System.Windows.Forms.Button();
		    this.cbMoveUp = new System.Windows.Forms.Button();
		    this.label1 = new System.Windows.Forms.Label();
		    this.tbxNewItem = new System.Windows.Forms.TextBox();
		    this.label2 = new System.Windows.Forms.Label();
		    this.SuspendLayout();
		    this.cbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.cbCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cbCancel.Location = new System.Drawing.Point(360, 344);
		    this.cbCancel.Name = "cbCancel";
		    this.cbCancel.Size = new System.Drawing.Size(64, 24);
		    this.cbCancel.TabIndex = 19;
		    this.cbCancel.Text = "Cancel";
		    this.cbCancel.Click += new System.EventHandler(this.cbCancel_Click);
		    this.cbOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.cbOK.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cbOK.Location = new System.Drawing.Point(264, 344);
		    this.cbOK.Name = "cbOK";
		    this.cbOK.Size = new System.Drawing.Size(64, 24);
		    this.cbOK.TabIndex = 18;
		    this.cbOK.Text = "OK";
		    this.cbOK.Click += new System.EventHandler(this.cbOK_Click);
		    this.cbDelete.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cbDelete.Location = new System.Drawing.Point(104, 344);
		    this.cbDelete.Name = "cbDelete";
		    this.cbDelete.Size = new System.Drawing.Size(64, 24);
		    this.cbDelete.TabIndex = 23;
		    this.cbDelete.Text = "Delete";
		    this.cbDelete.Click += new System.EventHandler(this.cbDelete_Click);
		    this.cbAdd.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cbAdd.Location = new System.Drawing.Point(16, 344);
		    this.cbAdd.Name = "cbAdd";
		    this.cbAdd.Size = new System.Drawing.Size(64, 24);
		    this.cbAdd.TabIndex = 22;
		    this.cbAdd.Text = "Add";
		    this.cbAdd.Click += new System.EventHandler(this.cbAdd_Click);
		    this.cbMoveDown.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cbMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("cbMoveDown.Image")));
		    this.cbMoveDown.Location = new System.Drawing.Point(440, 80);
		    this.cbMoveDown.Name = "cbMoveDown";
		    this.cbMoveDown.Size = new System.Drawing.Size(24, 32);
		    this.cbMoveDown.TabIndex = 25;
		    this.cbMoveDown.Click += new System.EventHandler(this.cbMoveDownClick);
		    this.cbMoveUp.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.cbMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("cbMoveUp.Image")));
		    this.cbMoveUp.Location = new System.Drawing.Point(440, 40);
		    this.cbMoveUp.Name = "cbMoveUp";
		    this.cbMoveUp.Size = new System.Drawing.Size(24, 32);
		    this.cbMoveUp.TabIndex = 24;
		    this.cbMoveUp.Click += new System.EventHandler(this.cbMoveUpClick);
		    this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.label1.Location = new System.Drawing.Point(16, 16);
		    this.label1.Name = "label1";
		    this.label1.TabIndex = 26;
		    this.label1.Text = "Members:";
		    this.tbxNewItem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		    this.tbxNewItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.tbxNewItem.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.tbxNewItem.Location = new System.Drawing.Point(16, 304);
		    this.tbxNewItem.Name = "tbxNewItem";
		    this.tbxNewItem.Size = new System.Drawing.Size(408, 23);
		    this.tbxNewItem.TabIndex = 28;
		    this.tbxNewItem.Text = "";
		    this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.label2.Location = new System.Drawing.Point(16, 280);
		    this.label2.Name = "label2";
		    this.label2.Size = new System.Drawing.Size(392, 23);
		    this.label2.TabIndex = 29;
		    this.label2.Text = "To Add New Item Enter Data Below And Use Add Button";
		    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		    this.ClientSize = new System.Drawing.Size(482, 391);
		    this.Controls.Add(this.label2);
		    this.Controls.Add(this.tbxNewItem);
		    this.Controls.Add(this.label1);
		    this.Controls.Add(this.cbMoveDown);
		    this.Controls.Add(this.cbMoveUp);
		    this.Controls.Add(this.cbDelete);
		    this.Controls.Add(this.cbAdd);
		    this.Controls.Add(this.cbCancel);
		    this.Controls.Add(this.cbOK);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "frmUIListEditor";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "frmUIListEditor";
		    this.ResumeLayout(false);

		}
		#endregion

		void frmUIListEditor_Load(object sender,EventArgs e)
		{
			ResetListView();
		}

		private void InitializeListBox()
		{
			listBox = new DoubleBufferListBox();
			listBox.Font = new System.Drawing.Font("Segoe UI", 9F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			listBox.DisplayMember = "Name";
			listBox.AllowDrop = true;
			// Owner drawing makes lbGroupOrderDrawItem paint every row at the fixed 22-pixel
			// height.
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			listBox.ItemHeight = 22;
			listBox.Location = new System.Drawing.Point(16,40);
			listBox.Name = "lbGroupOrder";
			listBox.Size = new System.Drawing.Size(408,232);
			listBox.DrawItem+=new DrawItemEventHandler(lbGroupOrderDrawItem);
			listBox.MouseDown+=new MouseEventHandler(lbGroupOrderMouseDown);
			listBox.DragEnter+=new DragEventHandler(lbGroupOrderDragEnter);
			listBox.DragDrop+=new DragEventHandler(lbGroupOrderDragDrop);
			this.Controls.Add(listBox);
		}

		private string[] GetListData()
		{
			string[] result = new string[_listItems.Count];
		
			for(int i=0;i<_listItems.Count;++i)
			{
				result[i]=(string)_listItems[i];
			}

			return result;
		}
		
		/// <summary>
		/// Rebuilds the list box from _listItems, which is the only source of truth; every edit
		/// changes the ArrayList first and then calls this.
		/// </summary>
		private void ResetListView()
		{
			listBox.BeginUpdate(); 
			listBox.Items.Clear();
			listBox.Items.AddRange(_listItems.ToArray());
			listBox.EndUpdate();
		}
       
		private void lbGroupOrderDrawItem(object sender,DrawItemEventArgs e)
		{
			// A negative index arrives when the box has no items, so there is nothing to paint.
			if(e==null || e.Index<0 || listBox.Items.Count==0) return;
			Rectangle bounds=e.Bounds;
			// A 20-pixel gutter on the left shows the row number, and the text area starts after
			// it; with X=0 and Width=408 the text area spans 20 to 408.
			Rectangle textBounds=new Rectangle(e.Bounds.X+20,e.Bounds.Y,e.Bounds.Width-20,e.Bounds.Height);
			Rectangle numBounds=new Rectangle(e.Bounds.X,e.Bounds.Y,20,e.Bounds.Height);
			// The light top and left edges with dark bottom and right edges give the gutter a
			// raised bevel.
			Point[] upLines=new Point[]{new Point(20,e.Bounds.Y),new Point(e.Bounds.X,e.Bounds.Y),new Point(e.Bounds.X,e.Bounds.Y+e.Bounds.Height-1)};
			Point[] downLines=new Point[]{new Point(e.Bounds.X,e.Bounds.Y+e.Bounds.Height-1),new Point(e.Bounds.X+20,e.Bounds.Y+e.Bounds.Height-1),new Point(20,e.Bounds.Y)};
			Brush fontBrush=null;

			// When selected, only the text area gets the highlight, because the gutter is
			// repainted below in the control color.
			if((e.State & DrawItemState.Selected)>0)
			{
				e.Graphics.FillRectangle(SystemBrushes.Highlight,textBounds);
				fontBrush=SystemBrushes.HighlightText; 
			}
			else
			{
				e.Graphics.FillRectangle(SystemBrushes.Window,bounds);		
				fontBrush=SystemBrushes.ControlText; 
			}

			e.Graphics.FillRectangle(SystemBrushes.Control,numBounds);		
			e.Graphics.DrawLines(SystemPens.ControlLightLight,upLines);
			e.Graphics.DrawLines(SystemPens.ControlDark,downLines);
			// Centers the zero-based index on x=10, the middle of the gutter; a 7-pixel-wide
			// number starts at 6.5.
			e.Graphics.DrawString(e.Index.ToString(),e.Font,SystemBrushes.ControlText,10-e.Graphics.MeasureString(e.Index.ToString(),e.Font,20).Width/2,bounds.Y+4);
			e.Graphics.DrawString(listBox.Items[e.Index].ToString(),e.Font,fontBrush,bounds.X+25,bounds.Y+4);  
		}

		private void cbMoveUpClick(object sender,EventArgs e)
		{
			int sel=listBox.SelectedIndex;
			// Excludes the first row and the -1 that means nothing is selected.
			if(sel>0)
			{
				object tmp=_listItems[sel];
				_listItems[sel]=_listItems[sel-1];
				_listItems[sel-1]=tmp;
				ResetListView();
				// The rebuild clears the selection, so it is set again to follow the moved item.
				listBox.SelectedIndex=sel-1;
			}	
		}

		private void cbMoveDownClick(object sender,EventArgs e)
		{
			int sel=listBox.SelectedIndex;
			// With 5 items, only rows 0 to 3 can move down.
			if(sel>=0 && sel<_listItems.Count-1)
			{
				object tmp=_listItems[sel];
				_listItems[sel]=_listItems[sel+1];
				_listItems[sel+1]=tmp;
				ResetListView();
				listBox.SelectedIndex=sel+1;
			} 
		}

		private void lbGroupOrderMouseDown( object sender, MouseEventArgs e )
		{
			Point point = new Point(e.X,e.Y);
			ListBox lb=(ListBox)sender;
			// Set on every mouse down and read later by OrderGroup; a click on empty space
			// gives -1 and starts no drag.
			_dragIndex=lb.IndexFromPoint(point);
			if(_dragIndex<0) return;
			// The "dragGroup." prefix marks drags from this box; DragEnter and DragDrop only check
			// the text before the first dot.
			string text="dragGroup."+lb.Items[_dragIndex].ToString();
			lb.DoDragDrop(text,DragDropEffects.Move);
		}

		private void lbGroupOrderDragEnter( object sender, DragEventArgs e )
		{
			string data=e.Data.GetData(DataFormats.Text) as string;
			if(data!=null && data.Split('.')[0].Equals("dragGroup"))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		
		}

		private void lbGroupOrderDragDrop( object sender, DragEventArgs e )
		{
			ListBox lb=(ListBox)sender;

			string[] parts=((String)e.Data.GetData(DataFormats.Text)).Split('.');

			// Drop coordinates are in screen space and must be converted before the hit test; a
			// drop on empty space gives -1 and changes nothing.
			Point point = lb.PointToClient(new Point(e.X, e.Y));
			_dropIndex = lb.IndexFromPoint(point);

			if(_dropIndex>=0 && parts[0].Equals("dragGroup"))
			{
				OrderGroup();
				ResetListView();
				listBox.SelectedIndex = _dropIndex;
			}
		}

		/// <summary>
		/// Moves the dragged item to the drop index and shifts the items between them by one place.
		/// Dragging index 3 to index 1 in A B C D gives A D B C, and dragging 0 to 2 gives B C A D.
		/// Equal indices leave the list unchanged.
		/// </summary>
		private void OrderGroup()
		{
			object tmp1,tmp2;

			if(_dropIndex < _dragIndex)
			{
				tmp1=_listItems[_dropIndex]; 
				_listItems[_dropIndex] = _listItems[_dragIndex];

				for(int i=_dropIndex+1;i<=_dragIndex;i++)
				{
					tmp2=_listItems[i];
					_listItems[i]=tmp1;
					tmp1=tmp2;
				}
			}
			else if(_dropIndex > _dragIndex)
			{
				tmp1=_listItems[_dropIndex]; 
				_listItems[_dropIndex] = _listItems[_dragIndex];

				for(int i=_dropIndex-1;i>=_dragIndex;i--)
				{
					tmp2=_listItems[i];
					_listItems[i]=tmp1;
					tmp1=tmp2;
				}
			}
		}

		private void cbAdd_Click(object sender, System.EventArgs e)
		{
			string text = tbxNewItem.Text;
			
			// Text that Helper.IsNullString flags is ignored and the box is left as it is.
			if(Helper.IsNullString(text)) return;

			// Appended at the end with no duplicate check.
			_listItems.Add(text);
			ResetListView();
			tbxNewItem.Text=string.Empty;
		}

		private void cbDelete_Click(object sender, System.EventArgs e)
		{
			int index = listBox.SelectedIndex; 
       
			if(index<0 || index>=_listItems.Count)
			{
				MessageBox.Show("Select Item to Delete","Delete Item",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			// After the rebuild, no row is selected.
			_listItems.RemoveAt(index);
			ResetListView();
		}
      
		private void cbOK_Click(object sender, System.EventArgs e)
		{
			// cbOK's DialogResult is OK, so the dialog reports OK even though the handler only
			// closes the form.
			Close();
		}

		private void cbCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#region IListEditorDialog Members

		public string[] ListData 
		{
			get
			{
				return GetListData();
			}

			// A null or empty array clears the list, and the rebuild shows the change at once.
			set
			{
				_listItems.Clear();

				if(value!=null && value.Length>0)
				{
					_listItems.AddRange(value);
				}
	
				ResetListView();
			}
		}

		/// <summary>
		/// Write-only; sets the window title.
		/// </summary>
		public string Caption
		{
			set
			{
				this.Text=value;
			}
		}

		public DialogResult ShowDialogEx()
		{
			return ShowDialog();
		}

		#endregion

        #region IListEditorDialog Members


        /// <summary>
        /// Does nothing, so the control texts stay as InitializeComponent set them.
        /// </summary>
        public void SetLocalization(DataReports.Languages languages)
        {
        }

        #endregion
    }
}
