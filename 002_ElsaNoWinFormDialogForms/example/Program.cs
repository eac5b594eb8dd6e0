using System;
using System.Windows.Forms;
using ElsaNo.WinForm.DialogForms;

namespace DialogFormsExample
{
  /// <summary>
  /// Asks for a string, then shows the command-line arguments as title lines and the reply below them.
  /// </summary>
  class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      FrmReceiveStr receive=new FrmReceiveStr("示例","请输入一行文字");
      if(receive.ShowDialog()==DialogResult.OK)
      {
        new FrmDisplayMsg("回复",args,new string[]{receive._ReceiveString}).ShowDialog();
      }
    }
  }
}
