/*
 * Provides a base user control for entry panels whose direct scTextBox children are bound to
 * DataRow columns by name. Data2UI and UI2Data move values between a row and those boxes. Each
 * box's column name is its own name with the first seven characters removed, upper-cased. The
 * control's Enter and Validated events go to virtual hooks, and StatusBarEvent and JumpEvent let a
 * host show status text or move the cursor. ViewOnly, CheckValid, SwitchControl and ShortCut are
 * the points that subclasses adjust.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Renlera.Common.SmartControl;
using Renlera.Common.Data;

namespace Renlera.DEC.UI
{
	public class BscControlBase : System.Windows.Forms.UserControl
	{
		public delegate void BoolEventHandler(object sender, Renlera.Framework.BaseCommonControl.StatusEventArgs e);

		protected bool viewOnly = false;

		#region 业务申报标识
		protected string ieFlag;
		#endregion 业务申报标识

		#region 第一个对焦文本框
		/// <summary>
		/// Box that BscList.initRow makes active when asked to take focus; if it stays null, no box
		/// is activated.
		/// </summary>
		protected scTextBox focusControl;
		#endregion
		
		protected System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		public BscControlBase()
		{
			InitializeComponent();

			this.Enter += new EventHandler(this.ControlBase_Enter);
			// The Leave hook runs on Validated, so it fires only once validation of the control
			// succeeds, not on every loss of focus.
			this.Validated += new EventHandler(this.ControlBase_Leave);
		}

		[Description("determines if we can only view the content and no change permitted"), Category("Renlera")]
		public bool ViewOnly
		{
			get
			{
				return viewOnly;
			}
			set
			{
				// Only a real change walks the children. Only direct child scTextBox boxes and
				// their subclasses are enabled or disabled; boxes inside nested containers keep
				// their state.
				if (viewOnly != value)
				{
					viewOnly = value;

					foreach (Control ctl in this.Controls)
					{
                        if (ctl.GetType() == typeof(scTextBox) || ctl.GetType().IsSubclassOf(typeof(scTextBox)))
							ctl.Enabled = !viewOnly;
					}

				}

			}

		}



		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip.AutomaticDelay = 50;
            this.toolTip.AutoPopDelay = 50000;
            this.toolTip.InitialDelay = 50;
            this.toolTip.ReshowDelay = 10;
            this.Name = "BscControlBase";
            this.Size = new System.Drawing.Size(160, 112);

		}
		#endregion

		#region Control event functions
		protected virtual void ControlBase_Enter(object sender, EventArgs e)
		{
		}

		protected virtual void ControlBase_Leave(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Meant for an scTextBox's Enter event: selects all its text and raises StatusBarEvent
        /// with the box's Comment as status. The casts assume the sender is an scTextBox.
        /// </summary>
        protected void Control_Enter(object sender, EventArgs e)
        {
            ((scTextBox)sender).Select(0, ((scTextBox)sender).Text.Length);
            ((Control)sender).Focus();

            Renlera.Framework.BaseCommonControl.StatusEventArgs statusEventArgs = new Renlera.Framework.BaseCommonControl.StatusEventArgs();
            if (sender.GetType() == typeof(scTextBox) || sender.GetType().IsSubclassOf(typeof(scTextBox)))
                statusEventArgs.StatusInfo = ((scTextBox)sender).Comment;

            if (StatusBarEvent != null)
            {
                StatusBarEvent(this, statusEventArgs);
            }
        }

		/// <summary>
		/// Clears the selection and sets the tooltip to the text left in the box, so a long value
		/// stays readable.
		/// </summary>
		protected void Control_Leave(object sender, EventArgs e)
		{
			((scTextBox)sender).Select(0, 0);
			toolTip.SetToolTip((Control)sender, ((Control)sender).Text);
		}
		#endregion

		protected virtual void Init()
		{
			
		}


		#region Database2UI functions

		#region StatusBarEvent declare
		public event Renlera.Framework.BaseCommonControl.StatusBarEventHandler StatusBarEvent;

		protected void FireStatusBarEvent(object sender,Renlera.Framework.BaseCommonControl.StatusEventArgs e)
		{			
			if(this.StatusBarEvent != null)
			{				
				this.StatusBarEvent(sender,e);
			}
		}
		#endregion

		#region JumpEvent declare
		public event Renlera.Framework.BaseCommonControl.StatusBarEventHandler JumpEvent;

		/// <summary>
		/// Raises JumpEvent with the target in StatusInfo; with no handler attached nothing
		/// happens.
		/// </summary>
		protected void Cursor_Change(object sender, string _target)
		{
			Renlera.Framework.BaseCommonControl.StatusEventArgs statusEventArgs = new Renlera.Framework.BaseCommonControl.StatusEventArgs();
			statusEventArgs.StatusInfo = _target;
			if(this.JumpEvent != null)
			{				
				this.JumpEvent(sender,statusEventArgs);
			}			
		}
		#endregion

		/// <summary>
		/// Validation hook checked before saving; the base accepts everything and returns an empty
		/// message.
		/// </summary>
		public virtual bool CheckValid(out string errMsg)
		{
			errMsg = string.Empty;
			return true;
		}

		public void Data2UI(DataRow dataRow)
		{
			foreach (Control c in this.Controls)
			{
				if (c.GetType() != typeof(scTextBox) && !c.GetType().IsSubclassOf(typeof(scTextBox)))
				{
					continue;
				}

				// For example, textBoxQty loses textBox and maps to QTY. Remove sits outside the
				// try, so a name shorter than seven characters throws here.
				string DBFieldName = c.Name.Remove(0, 7).ToUpper();
				string query=string.Empty;
				try
				{
					// A column missing from the row throws, and the box is then filled with an
					// empty string.
					query=dataRow[DBFieldName].ToString();
				}
				catch
				{
					query=string.Empty;
				}

				// Types are compared exactly, so a subclass of these three boxes is filled through
				// Text.
				if (c.GetType() == typeof(scCodeTextBox))
					((scCodeTextBox)c).Code = query;
				else if (c.GetType() == typeof(scScaleTextBox))
					((scScaleTextBox)c).Value = query;
				else if (c.GetType() == typeof(scDateTextBox))
					((scDateTextBox)c).Value = query;
				else
					c.Text = query;

				toolTip.SetToolTip(c, c.Text);
			}
		}

		public virtual void UI2Data(DataRow dataRow)
		{
			foreach (Control c in this.Controls)
			{
				if (c.GetType() != typeof(scTextBox) && !c.GetType().IsSubclassOf(typeof(scTextBox)))
				{
					continue;
				}

				string DBFieldName = c.Name.Remove(0, 7).ToUpper();
				string query=string.Empty;
				try
				{
					// This read only tests that the column exists. A missing column skips the box
					// and leaves the row untouched.
					query=dataRow[DBFieldName].ToString();
				}
				catch
				{
					continue;
				}

				// Decimal and DateTime columns are parsed from the box value, and empty or
				// unparsable text stores DBNull. For example, 12.5 stores 12.5, but an empty box
				// stores DBNull.
				if (dataRow.Table.Columns[DBFieldName].DataType == typeof(System.Decimal))
				{
					decimal dec=new decimal(0);

					try
					{
						if (c.GetType() == typeof(scCodeTextBox))
							dec=decimal.Parse(((scCodeTextBox)c).Code);
						else if (c.GetType() == typeof(scScaleTextBox))
							dec=decimal.Parse(((scScaleTextBox)c).Value);
						else if (c.GetType() == typeof(scDateTextBox))
							dec=decimal.Parse(((scDateTextBox)c).Value);
						else
							dec=decimal.Parse(c.Text);
						
						dataRow[DBFieldName]=dec;
					}
					catch
					{
						dataRow[DBFieldName]=System.DBNull.Value;
					}
				}
				else if (dataRow.Table.Columns[DBFieldName].DataType == typeof(System.DateTime))
				{
					System.DateTime dt=System.DateTime.Now;
					
					try
					{
						if (c.GetType() == typeof(scCodeTextBox))
							dt=System.DateTime.Parse(((scCodeTextBox)c).Code);
						else if (c.GetType() == typeof(scScaleTextBox))
							dt=System.DateTime.Parse(((scScaleTextBox)c).Value);
						else if (c.GetType() == typeof(scDateTextBox))
							dt=System.DateTime.Parse(((scDateTextBox)c).Value);
						else
							dt=System.DateTime.Parse(c.Text);

						dataRow[DBFieldName]=dt;
					}
					catch
					{
						dataRow[DBFieldName]=System.DBNull.Value;
					}
				}
				else
				{
					// Other columns take the string as is; if the column rejects it, DBNull is
					// stored instead.
					try
					{
						if (c.GetType() == typeof(scCodeTextBox))
							dataRow[DBFieldName]= ((scCodeTextBox)c).Code;
						else if (c.GetType() == typeof(scScaleTextBox))
							dataRow[DBFieldName] = ((scScaleTextBox)c).Value;
						else if (c.GetType() == typeof(scDateTextBox))
							dataRow[DBFieldName] = ((scDateTextBox)c).Value;
						else
							dataRow[DBFieldName]= c.Text;
					}
					catch
					{
						dataRow[DBFieldName]=System.DBNull.Value;
					}

				}
				
			}
		}

		public virtual void SwitchControl()
		{
		}
		#endregion

		/// <summary>
		/// With flag true the box becomes editable, reachable by Tab and window-coloured; with
		/// false it becomes read-only, is skipped by Tab and gets the control colour.
		/// </summary>
		public static void Switch_Control(scTextBox ctrl, bool flag)
		{
			ctrl.ReadOnly = !flag;
			ctrl.TabStop = flag;
			ctrl.BackColor = flag ? SystemColors.Window : SystemColors.Control;
		}


		public virtual void ShortCut(string text, object sender)
		{
		}

		#region ReplaceInvalidCharacter
		/// <summary>
		/// Doubles each single quote so the text can sit inside a quoted SQL literal; for example,
		/// a'b becomes a''b. A null input comes back null.
		/// </summary>
		public static string  ReplaceInvalidCharacter(string originalString)
		{
			if (originalString==null)
				return null;
			return originalString.Replace("'","''");
		}
		#endregion
	}
}
