/*
 * A dialog for the first password: OK sends both boxes to SavePassword, which checks them and
 * writes the encrypted password to the registry. The dialog closes with OK only after a save.
 */
using System;
using System.Windows.Forms;

namespace FolderLockerFree
{
    /// <summary>
    /// Sets the security password on first run.
    /// </summary>
    public class frmInitialPassword : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtConfirm;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public frmInitialPassword()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Enter clicks OK through AcceptButton; Escape or Cancel closes with DialogResult.Cancel,
        /// leaving nothing stored.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Choose a security password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(15, 38);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(300, 23);
            this.txtPassword.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 70);
            this.label2.Name = "label2";
            this.label2.Text = "Type it again to confirm:";
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new System.Drawing.Point(15, 96);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.PasswordChar = '*';
            this.txtConfirm.Size = new System.Drawing.Size(300, 23);
            this.txtConfirm.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(129, 132);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(225, 132);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // frmInitialPassword
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(330, 170);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInitialPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New Security Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Refuses an empty password or a confirmation that differs, with a message; otherwise
        /// stores the encrypted password. frmChangePassword stores its new password through this.
        /// </summary>
        internal static bool SavePassword(string password, string confirmation)
        {
            // The empty check comes first, so two empty boxes give Password Required, not a
            // mismatch; each refusal shows its message and returns false.
            if (password == "")
                MessageBox.Show("Please type a password.", "Password Required", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else if (password != confirmation)
                MessageBox.Show("The two passwords you typed do not match.", "Passwords Do Not Match", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
            {
                // The stored value is the Base64 AES text, which frmPassword and frmChangePassword
                // read back through DecryptString.
                RegistryHelper.SaveSetting(frmMain.c_App, "Password", new AESStringEncryption().EncryptString(password));
                return true;
            }
            return false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (SavePassword(txtPassword.Text, txtConfirm.Text))
                DialogResult = DialogResult.OK;
        }
    }
}
