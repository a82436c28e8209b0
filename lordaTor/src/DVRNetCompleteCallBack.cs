/*
 * Declares the callback signature that receives a sender and DVRNetCompleteEventArgs.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace lordaTor
{
	public delegate void DVRNetCompleteCallBack(object sender, DVRNetCompleteEventArgs e);
}
