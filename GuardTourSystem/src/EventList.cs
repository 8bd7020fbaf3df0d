/*
 * Shows, in a read-only grid, the events that the patrol event manager returns for the data id and
 * info id given to the constructor; the query runs once, when the form loads.
 */
using BaseForm;
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GuardTourSystem
{
	/// <summary>
	/// Lists the events of one patrol entry, found by the entry's id or its raw record id.
	/// </summary>
	public class EventList : SkinMain
	{
		private int dataId;
		private string infoId;
		private IContainer components;
		private Label label1;
		private DataGridView dataGridView1;
		private DataGridViewTextBoxColumn Event_Name;
		private DataGridViewTextBoxColumn Event_State;
		public EventList(int dataId, string infoId)
		{
			this.InitializeComponent();
			this.dataId = dataId;
			this.infoId = infoId;
		}
		private void EventList_Load(object sender, EventArgs e)
		{
			MultiLanguage.ChangeLanguage(this);
			// The common manager must also implement IGT_PATROL_EVENTManager; otherwise the as
			// cast yields null and the next line throws.
			IGT_PATROL_EVENTManager events = BLLFactory.GetCommonManager<GT_PATROL_EVENT>() as IGT_PATROL_EVENTManager;
			// Columns are bound by DataPropertyName with AutoGenerateColumns off, so the returned
			// items need Event_Name and Event_State properties.
			this.dataGridView1.DataSource = events.GetListByDataIdOrInfoId(this.dataId, this.infoId);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.dataGridView1 = new DataGridView();
			this.Event_Name = new DataGridViewTextBoxColumn();
			this.Event_State = new DataGridViewTextBoxColumn();
			((ISupportInitialize)this.dataGridView1).BeginInit();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.ForeColor = SystemColors.GrayText;
			this.label1.Location = new Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Text = "事件列表";
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AutoGenerateColumns = false;
			this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView1.BackgroundColor = Color.FromArgb(242, 248, 255);
			this.dataGridView1.BorderStyle = BorderStyle.None;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Event_Name, this.Event_State });
			this.dataGridView1.Location = new Point(12, 32);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new Size(396, 236);
			this.Event_Name.DataPropertyName = "Event_Name";
			this.Event_Name.HeaderText = "事件";
			this.Event_Name.Name = "Event_Name";
			this.Event_State.DataPropertyName = "Event_State";
			this.Event_State.HeaderText = "状态";
			this.Event_State.Name = "Event_State";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(420, 280);
			base.Controls.Add(this.dataGridView1);
			base.Controls.Add(this.label1);
			base.Name = "EventList";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "EventList";
			base.Load += new EventHandler(this.EventList_Load);
			((ISupportInitialize)this.dataGridView1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
