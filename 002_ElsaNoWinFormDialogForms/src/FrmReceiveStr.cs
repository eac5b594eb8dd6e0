/*
 * Asks the user for one line of text and returns it through _ReceiveString once the dialog has
 * closed. The OK and Cancel buttons only set DialogResult. Checking the input and storing the
 * result both happen in the Closing handler, which can stop the close. The control box is hidden,
 * so the dialog is meant to be closed with its buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElsaNo.WinForm.DialogForms
{
  public class FrmReceiveStr : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button CmdOK;
    private System.Windows.Forms.Button CmdCancel;
    private System.Windows.Forms.Label lbMsg;
    private System.Windows.Forms.TextBox txtReturnmsg;
    private string ReceiveString;
    /// <summary>
    /// 必需的设计器变量。
    /// </summary>
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Defaults to true, so the two-argument constructor always allows cancelling.
    /// </summary>
    private bool isAllowCancel=true;

    public FrmReceiveStr(string title,string msg)
    {
      InitializeComponent();
      this.Text=title;
      lbMsg.Text=msg;
    }
    public FrmReceiveStr(string title,string msg,string defaultMsg,bool _isAllowCancel)
    {
      InitializeComponent();
      this.Text=title;
      lbMsg.Text=msg;
      txtReturnmsg.Text=defaultMsg;
      isAllowCancel=_isAllowCancel;
      // When cancelling is not allowed, the Cancel button is hidden, not just blocked.
      this.CmdCancel.Visible=isAllowCancel;
    }
    /// <summary>
    /// 清理所有正在使用的资源。
    /// </summary>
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

    #region Windows 窗体设计器生成的代码
    /// <summary>
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
      this.lbMsg = new System.Windows.Forms.Label();
      this.CmdOK = new System.Windows.Forms.Button();
      this.CmdCancel = new System.Windows.Forms.Button();
      this.txtReturnmsg = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // lbMsg
      this.lbMsg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
      this.lbMsg.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
      this.lbMsg.Location = new System.Drawing.Point(24, 8);
      this.lbMsg.Name = "lbMsg";
      this.lbMsg.Size = new System.Drawing.Size(272, 32);
      this.lbMsg.TabIndex = 0;
      this.lbMsg.Text = "提示";
      this.lbMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // CmdOK
      this.CmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.CmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.CmdOK.Location = new System.Drawing.Point(128, 88);
      this.CmdOK.Name = "CmdOK";
      this.CmdOK.Size = new System.Drawing.Size(64, 23);
      this.CmdOK.TabIndex = 1;
      this.CmdOK.Text = "确定(&O)";
      // CmdCancel
      this.CmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.CmdCancel.Location = new System.Drawing.Point(232, 88);
      this.CmdCancel.Name = "CmdCancel";
      this.CmdCancel.Size = new System.Drawing.Size(64, 23);
      this.CmdCancel.TabIndex = 1;
      this.CmdCancel.Text = "取消(&C)";
      // txtReturnmsg
      this.txtReturnmsg.Location = new System.Drawing.Point(24, 53);
      this.txtReturnmsg.Name = "txtReturnmsg";
      this.txtReturnmsg.Size = new System.Drawing.Size(272, 23);
      this.txtReturnmsg.TabIndex = 2;
      this.txtReturnmsg.Text = "";
      // FrmReceiveStr
      this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
      this.ClientSize = new System.Drawing.Size(322, 119);
      this.ControlBox = false;
      this.Controls.Add(this.txtReturnmsg);
      this.Controls.Add(this.CmdOK);
      this.Controls.Add(this.lbMsg);
      this.Controls.Add(this.CmdCancel);
      this.Font = new System.Drawing.Font("宋体", 10F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "frmReceiveStr";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "返回信息";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmReceiveStr_Closing);
      this.ResumeLayout(false);

    }
    #endregion
    /// <summary>
    /// After an OK close this holds the trimmed input; after an allowed cancel it is empty; before
    /// the dialog closes it is null.
    /// </summary>
    public string _ReceiveString
    {
      get
      {
        return this.ReceiveString;
      }
    }

    private void frmReceiveStr_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if(this.DialogResult ==DialogResult.OK)
      {
        // Input made only of spaces trims to "" and is rejected, just like empty input.
        if(this.txtReturnmsg.Text.Trim()=="")
        {
          MessageBox.Show("点击确定前,请先填写内容");
          this.txtReturnmsg.Focus();
          // Cancelling the close keeps the dialog open so the user can fill in the text and try
          // again.
          e.Cancel=true;
        }
        else
          this.ReceiveString=this.txtReturnmsg.Text.Trim();
      }
      else
      {
        // Every close that is not OK ends up here, including one started by the Cancel button.
        if(isAllowCancel==false)
        {
          MessageBox.Show("不允许取消!");
          e.Cancel=true;
        }
        else
        {
        this.ReceiveString="";
          }
      }

    }
  }
}
