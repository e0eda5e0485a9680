/*
 * A modal dialog that asks for a 4-digit PIN. OK stores the entered text and sets the result true,
 * and Cancel sets it false; both buttons carry a DialogResult, so either click closes ShowDialog.
 * Keystrokes other than digits and backspace are dropped. Two red labels in the same area show
 * either the remaining-tries warning or the too-short notice. ShowTopMost can be called from
 * another thread to pull the dialog to the front.
 */
namespace pinCard
{
    using global::Common;
    using System;

    public class PinCardForm : System.Windows.Forms.Form
    {
        public delegate void DelegateTopMost();

        private bool result;
        private string intext;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;

        public PinCardForm()
        {
            this.InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.Visible = true;
        }

        // OKボタンが押されたとき
        private void Button1_Click_0(object sender, EventArgs e)
        {
            Utility.DebugLog("Button1_Click_0");
            intext = this.textBox1.Text.ToString();
            this.textBox1.Focus();

            // Closing the window from its title bar runs neither button handler, so result and
            // intext keep their previous values.
            result = true;
        }

        // キャンセルボタンが押されたとき
        private void Button2_Click(object sender, EventArgs e)
        {
            Utility.DebugLog("Button2_Click");
            result = false;
        }

        public bool GetResult()
        {
            return result;
        }

        public string GetIntext()
        {
            return intext;
        }

        private void TextBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Backspace (0x08) is let through so digits can be deleted; with MaxLength 4 this
            // limits typed input to at most four digits.
            if (e.KeyChar < '0' || '9' < e.KeyChar)
            {
                if (e.KeyChar != 0x08)
                {
                    e.Handled = true;
                }
            }
        }

        public void SetTextLabel2(string message)
        {
            // Shows the remaining count passed in by ShowInputPin inside the lockout warning.
            label2.Text = String.Format("PINを{0}回間違えるとロックされます。", message);
            label2.Visible = true;
        }

        public void SetTextLabel2_Invisible()
        {
            label2.Visible = false;
        }

        public void SetTextLabel3_Visible()
        {
            label3.Visible = true;
        }

        public void ShowTopMost()
        {
            try
            {
                // Called from a background task, so the call is marshalled onto the form's UI
                // thread through Invoke, where it runs this method again.
                if (this.InvokeRequired)
                {
                    DelegateTopMost DelegExe = new DelegateTopMost(ShowTopMost);
                    this.Invoke(DelegExe);
                }
                else
                {
                    // Switching TopMost off and back on re-asserts the window's place above others
                    // before activating it.
                    TopMost = false;
                    TopMost = true;
                    Activate();
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as those from Invoke once the form is closed or disposed, are
                // only logged so the background caller keeps running.
                Utility.InfoLog("ShowTopMost catch Exception. Exception={0}", ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// label2 at y=58 and label3 at y=62 overlap, which is why callers show only one of them at
        /// a time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PinCardForm));
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(47, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(409, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "利用者証明用PIN（4桁の数字）を入力してください。";
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox1.Location = new System.Drawing.Point(56, 103);
            this.textBox1.MaxLength = 4;
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = '●';
            this.textBox1.Size = new System.Drawing.Size(313, 26);
            this.textBox1.TabIndex = 1;
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox1_KeyPress);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button1.Location = new System.Drawing.Point(123, 156);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 35);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1_Click_0);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button2.Location = new System.Drawing.Point(252, 156);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(92, 35);
            this.button2.TabIndex = 3;
            this.button2.Text = "キャンセル";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(48, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(408, 44);
            this.label2.TabIndex = 4;
            this.label2.Text = "入力した利用者証明用PINが間違っています。\r\nあとn回間違えるとカードがロックされます。";
            this.label2.Visible = false;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(47, 62);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(408, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "入力した長さが3桁以下です。";
            this.label3.Visible = false;
            // 
            // PinCardForm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(484, 223);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PinCardForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PIN入力画面";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
