/*
 * Shows a byte array as an image when it can be decoded, and otherwise as a read-only line of text
 * inside the box. Setting ImageFromByteArray keeps the bytes, puts the decoded image in place and
 * resizes the box to fit it. Null or DBNull, or bytes that do not decode, go to ShowTextBox
 * instead, which drops the image and reuses a single child text box that it creates the first
 * time. Reading the property gives DBNull.Value when no bytes are held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace DataBuilder
{
    public class MyPictureBox : PictureBox
    {
        private byte[] blob;
        private TextBox txtBox;
        public object ImageFromByteArray
        {
            get
            {
                if (blob == null) return DBNull.Value;
                return blob;
            }
            set
            {
                try
                {
                    if (value == DBNull.Value || value == null)
                    {
                        blob = null;
                        ShowTextBox("Null");
                        return;
                    }
                    // The cast is inside the try, so a value that is not a byte array also ends up
                    // in the catch.
                    blob = (byte[])value;
                    MemoryStream ms = new MemoryStream(blob);
                    Image image = Image.FromStream(ms, true);
                    // The old image is disposed only after the new one decodes, so a failed decode
                    // leaves it for ShowTextBox to dispose.
                    if (this.Image != null) this.Image.Dispose();
                    this.Image = image;
                    if (txtBox != null) txtBox.Visible = false;
                    this.Size = image.Size;
                }
                catch
                {
                    // The length uses thousands separators, so 1234567 bytes shows as "1,234,567
                    // bytes".
                    ShowTextBox("Binary data (" + blob.Length.ToString("N0") + " bytes)");
                }
            }
        }

        private void ShowTextBox(string text)
        {
            if (this.Image != null) this.Image.Dispose();
            this.Image = null;
            if (txtBox == null)
            {
                txtBox = new TextBox();
                txtBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // The text box is a child of the picture box, so it sits at the box's own corner.
                txtBox.Left = 0;
                txtBox.Top = 0;
                txtBox.Width = 200;
                txtBox.Height = 20;
                this.Controls.Add(txtBox);
                txtBox.ReadOnly = true;
                txtBox.BorderStyle = BorderStyle.None;
            }
            txtBox.Text = text;
            txtBox.Show();
        }

    }
}
