/*
 * Shows a set of text lines in a resizable, read-only dialog and lets the user save them to a text
 * file. Each constructor builds the controls, sets the title, and turns its input into a string
 * array for the rich text box's Lines. The save handler reads those same Lines back and writes
 * them out. The close button is also the form's CancelButton, so pressing Escape closes the dialog
 * too.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ElsaNo.WinForm.DialogForms
{
  public class FrmDisplayMsg : System.Windows.Forms.Form
  {
    private System.Windows.Forms.RichTextBox rtbMsg;
    private System.Windows.Forms.Button CmdSave;
    private System.Windows.Forms.Button CmdClose;
    /// <summary>
    /// 必需的设计器变量。
    /// </summary>
    private System.ComponentModel.Container components = null;

    public FrmDisplayMsg(string TitleName,string[] msg)
    {
      //
      // Windows 窗体设计器支持所必需的
      //
      InitializeComponent();

      this.Text=TitleName;
      // Each array element becomes one displayed line, in the same order.
      rtbMsg.Lines=msg;
    }
    public FrmDisplayMsg(string TitleName,string msg)
    {
      //
      // Windows 窗体设计器支持所必需的
      //
      InitializeComponent();

      this.Text=TitleName;
      rtbMsg.Lines=new string[]{msg};
    }
    /// <param name="arrayList">ArrayList中的成员为字符串</param>
    public FrmDisplayMsg(string TitleName,ArrayList arrayList)
    {
      //
      // Windows 窗体设计器支持所必需的
      //
      InitializeComponent();

      this.Text=TitleName;
      // The copy has the same length as the list, so each list member maps to one line at the same
      // index.
      string[] msg=new string[arrayList.Count];
      for(int i=0;i<arrayList.Count;i++)
      {
        // The cast requires every member to be a string or null; any other type throws
        // InvalidCastException here.
        msg[i]=(string)arrayList[i];

      }

      rtbMsg.Lines=msg;
    }
    public FrmDisplayMsg(string TitleName,string[] titleMsg,string[] msg)
    {
      //
      // Windows 窗体设计器支持所必需的
      //
      InitializeComponent();

      this.Text=TitleName;
      // Title lines come first, then message lines. For example, 2 title lines and 3 message lines
      // give a length of 5, with titles at indexes 0–1 and messages at 2–4.
      string[] textLine=new string[titleMsg.Length+msg.Length];
      for(int i=0;i<titleMsg.Length;i++)
      {
        textLine[i]=titleMsg[i];
      }
      for(int i=titleMsg.Length;i<textLine.Length;i++)
      {
        // Subtracting titleMsg.Length maps the combined index back to msg, so index 2 reads
        // msg[0].
        textLine[i]=msg[i-titleMsg.Length];
      }
      rtbMsg.Lines=textLine;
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
      this.rtbMsg = new System.Windows.Forms.RichTextBox();
      this.CmdSave = new System.Windows.Forms.Button();
      this.CmdClose = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // rtbMsg
      this.rtbMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right))));
      this.rtbMsg.AutoSize = true;
      this.rtbMsg.Location = new System.Drawing.Point(8, 8);
      this.rtbMsg.Name = "rtbMsg";
      this.rtbMsg.ReadOnly = true;
      this.rtbMsg.Size = new System.Drawing.Size(372, 224);
      this.rtbMsg.TabIndex = 2;
      this.rtbMsg.Text = "";
      // CmdSave
      this.CmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.CmdSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.CmdSave.Location = new System.Drawing.Point(64, 241);
      this.CmdSave.Name = "CmdSave";
      this.CmdSave.Size = new System.Drawing.Size(75, 24);
      this.CmdSave.TabIndex = 1;
      this.CmdSave.Text = "保存(&S)";
      this.CmdSave.Click += new System.EventHandler(this.CmdSave_Click);
      // CmdClose
      this.CmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.CmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.CmdClose.Location = new System.Drawing.Point(216, 241);
      this.CmdClose.Name = "CmdClose";
      this.CmdClose.Size = new System.Drawing.Size(75, 24);
      this.CmdClose.TabIndex = 0;
      this.CmdClose.Text = "关闭(&C)";
      this.CmdClose.Click += new System.EventHandler(this.CmdClose_Click);
      // FrmDisplayMsg
      this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
      this.CancelButton = this.CmdClose;
      this.ClientSize = new System.Drawing.Size(392, 270);
      this.Controls.Add(this.CmdSave);
      this.Controls.Add(this.rtbMsg);
      this.Controls.Add(this.CmdClose);
      this.Font = new System.Drawing.Font("宋体", 10F);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(300, 200);
      this.Name = "frmReturnMsg";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "frmReturnMsg";
      this.ResumeLayout(false);

    }
    #endregion

    private void CmdClose_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    private void CmdSave_Click(object sender, System.EventArgs e)
    {
      SaveFileDialog saveFileDialog=new SaveFileDialog();
      saveFileDialog.DefaultExt=".txt";
      saveFileDialog.Filter="文本文件(*.txt)|*.txt";
      saveFileDialog.Title="保存信息到：";
      // A file is written only when the user confirms with OK; cancelling the dialog writes
      // nothing.
      if(saveFileDialog.ShowDialog()==DialogResult.OK)
      {
        // With this constructor an existing file at the chosen path is overwritten, not appended
        // to.
        StreamWriter streamWriter=new StreamWriter(saveFileDialog.FileName);
        for(int i=0;i<this.rtbMsg.Lines.Length;i++)
        {
          // WriteLine adds a line break after each line, so the file ends with one.
          streamWriter.WriteLine(this.rtbMsg.Lines[i]);
        }
        streamWriter.Close();
      }
      
    }
  }
}
