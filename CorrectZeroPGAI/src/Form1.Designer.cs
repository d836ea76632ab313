namespace CorrectZeroPGAI
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbCurrent;
        private System.Windows.Forms.Button btnCorrect;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbNecessary;
        private System.Windows.Forms.Label lbTPnum;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnCoarseDown;
        private System.Windows.Forms.Button btnFineDown;
        private System.Windows.Forms.Button btnCoarseUp;
        private System.Windows.Forms.Button btnFineUp;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TextBox tbKkvz;
        private System.Windows.Forms.Button btnWriteKkvz;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button btnResetZero;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.Label lbZeroCount;
        private System.Windows.Forms.Label lbLastZero;
        private System.Windows.Forms.Label lbZeroCorrect;
        private System.Windows.Forms.Label lbSensorType;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.label1 = new System.Windows.Forms.Label();
            this.tbCurrent = new System.Windows.Forms.TextBox();
            this.btnCorrect = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbNecessary = new System.Windows.Forms.TextBox();
            this.lbTPnum = new System.Windows.Forms.Label();
            this.btnRead = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnCoarseDown = new System.Windows.Forms.Button();
            this.btnFineDown = new System.Windows.Forms.Button();
            this.btnCoarseUp = new System.Windows.Forms.Button();
            this.btnFineUp = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tbKkvz = new System.Windows.Forms.TextBox();
            this.btnWriteKkvz = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnResetZero = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbZeroCount = new System.Windows.Forms.Label();
            this.lbLastZero = new System.Windows.Forms.Label();
            this.lbZeroCorrect = new System.Windows.Forms.Label();
            this.lbSensorType = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(225, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Укажите текущее показание датчика (мА):";
            // 
            // tbCurrent
            // 
            this.tbCurrent.Location = new System.Drawing.Point(237, 13);
            this.tbCurrent.Name = "tbCurrent";
            this.tbCurrent.Size = new System.Drawing.Size(100, 20);
            this.tbCurrent.TabIndex = 1;
            this.tbCurrent.Text = "0";
            // 
            // btnCorrect
            // 
            this.btnCorrect.Location = new System.Drawing.Point(107, 68);
            this.btnCorrect.Name = "btnCorrect";
            this.btnCorrect.Size = new System.Drawing.Size(124, 23);
            this.btnCorrect.TabIndex = 2;
            this.btnCorrect.Text = "Поправить";
            this.btnCorrect.UseVisualStyleBackColor = true;
            this.btnCorrect.Click += new System.EventHandler(this.btnCorrect_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Необходимое значение:";
            // 
            // tbNecessary
            // 
            this.tbNecessary.Location = new System.Drawing.Point(237, 39);
            this.tbNecessary.Name = "tbNecessary";
            this.tbNecessary.Size = new System.Drawing.Size(100, 20);
            this.tbNecessary.TabIndex = 4;
            this.tbNecessary.Text = "4";
            // 
            // lbTPnum
            // 
            this.lbTPnum.AutoSize = true;
            this.lbTPnum.Location = new System.Drawing.Point(12, 139);
            this.lbTPnum.Name = "lbTPnum";
            this.lbTPnum.Size = new System.Drawing.Size(62, 13);
            this.lbTPnum.TabIndex = 5;
            this.lbTPnum.Text = "Номер ТП:";
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(235, 207);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(124, 23);
            this.btnRead.TabIndex = 6;
            this.btnRead.Text = "Читать";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Enabled = false;
            this.tabControl1.Location = new System.Drawing.Point(1, 1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(369, 127);
            this.tabControl1.TabIndex = 9;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.tbCurrent);
            this.tabPage1.Controls.Add(this.btnCorrect);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.tbNecessary);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(361, 101);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Вольтметром";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnCoarseDown);
            this.tabPage2.Controls.Add(this.btnFineDown);
            this.tabPage2.Controls.Add(this.btnCoarseUp);
            this.tabPage2.Controls.Add(this.btnFineUp);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(361, 101);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Вручную";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnCoarseDown
            // 
            this.btnCoarseDown.Location = new System.Drawing.Point(183, 44);
            this.btnCoarseDown.Name = "btnCoarseDown";
            this.btnCoarseDown.Size = new System.Drawing.Size(130, 23);
            this.btnCoarseDown.TabIndex = 3;
            this.btnCoarseDown.Text = "Грубое уменьшение";
            this.btnCoarseDown.UseVisualStyleBackColor = true;
            this.btnCoarseDown.Click += new System.EventHandler(this.btnCoarseDown_Click);
            // 
            // btnFineDown
            // 
            this.btnFineDown.Location = new System.Drawing.Point(35, 44);
            this.btnFineDown.Name = "btnFineDown";
            this.btnFineDown.Size = new System.Drawing.Size(130, 23);
            this.btnFineDown.TabIndex = 2;
            this.btnFineDown.Text = "Точное уменьшение";
            this.btnFineDown.UseVisualStyleBackColor = true;
            this.btnFineDown.Click += new System.EventHandler(this.btnFineDown_Click);
            // 
            // btnCoarseUp
            // 
            this.btnCoarseUp.Location = new System.Drawing.Point(183, 15);
            this.btnCoarseUp.Name = "btnCoarseUp";
            this.btnCoarseUp.Size = new System.Drawing.Size(130, 23);
            this.btnCoarseUp.TabIndex = 1;
            this.btnCoarseUp.Text = "Грубое увеличение";
            this.btnCoarseUp.UseVisualStyleBackColor = true;
            this.btnCoarseUp.Click += new System.EventHandler(this.btnCoarseUp_Click);
            // 
            // btnFineUp
            // 
            this.btnFineUp.Location = new System.Drawing.Point(35, 15);
            this.btnFineUp.Name = "btnFineUp";
            this.btnFineUp.Size = new System.Drawing.Size(130, 23);
            this.btnFineUp.TabIndex = 0;
            this.btnFineUp.Text = "Точное увеличение";
            this.btnFineUp.UseVisualStyleBackColor = true;
            this.btnFineUp.Click += new System.EventHandler(this.btnFineUp_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.tbKkvz);
            this.tabPage3.Controls.Add(this.btnWriteKkvz);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(361, 101);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Kkvz";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tbKkvz
            // 
            this.tbKkvz.Location = new System.Drawing.Point(10, 19);
            this.tbKkvz.Name = "tbKkvz";
            this.tbKkvz.Size = new System.Drawing.Size(100, 20);
            this.tbKkvz.TabIndex = 1;
            // 
            // btnWriteKkvz
            // 
            this.btnWriteKkvz.Location = new System.Drawing.Point(127, 17);
            this.btnWriteKkvz.Name = "btnWriteKkvz";
            this.btnWriteKkvz.Size = new System.Drawing.Size(75, 23);
            this.btnWriteKkvz.TabIndex = 0;
            this.btnWriteKkvz.Text = "Записать";
            this.btnWriteKkvz.UseVisualStyleBackColor = true;
            this.btnWriteKkvz.Click += new System.EventHandler(this.btnWriteKkvz_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnResetZero);
            this.tabPage4.Controls.Add(this.dataGridView1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(361, 101);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Восстановление";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnResetZero
            // 
            this.btnResetZero.Location = new System.Drawing.Point(215, 6);
            this.btnResetZero.Name = "btnResetZero";
            this.btnResetZero.Size = new System.Drawing.Size(139, 35);
            this.btnResetZero.TabIndex = 11;
            this.btnResetZero.Text = "Восстановить заводской нуль";
            this.btnResetZero.UseVisualStyleBackColor = true;
            this.btnResetZero.Click += new System.EventHandler(this.btnResetZero_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.dataGridView1.Location = new System.Drawing.Point(10, 6);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(167, 89);
            this.dataGridView1.TabIndex = 10;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Temperature";
            this.Column1.FillWeight = 40.60914F;
            this.Column1.HeaderText = "T";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "Rtp";
            this.Column2.FillWeight = 119.797F;
            this.Column2.HeaderText = "Rtp";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "U0";
            this.Column3.FillWeight = 119.797F;
            this.Column3.HeaderText = "U0";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.DataPropertyName = "Um";
            this.Column4.FillWeight = 119.797F;
            this.Column4.HeaderText = "Um";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // lbZeroCount
            // 
            this.lbZeroCount.AutoSize = true;
            this.lbZeroCount.Location = new System.Drawing.Point(12, 165);
            this.lbZeroCount.Name = "lbZeroCount";
            this.lbZeroCount.Size = new System.Drawing.Size(125, 13);
            this.lbZeroCount.TabIndex = 10;
            this.lbZeroCount.Text = "Количество обнулений:";
            // 
            // lbLastZero
            // 
            this.lbLastZero.AutoSize = true;
            this.lbLastZero.Location = new System.Drawing.Point(12, 178);
            this.lbLastZero.Name = "lbLastZero";
            this.lbLastZero.Size = new System.Drawing.Size(122, 13);
            this.lbLastZero.TabIndex = 11;
            this.lbLastZero.Text = "Последнее обнуление:";
            // 
            // lbZeroCorrect
            // 
            this.lbZeroCorrect.AutoSize = true;
            this.lbZeroCorrect.Location = new System.Drawing.Point(12, 191);
            this.lbZeroCorrect.Name = "lbZeroCorrect";
            this.lbZeroCorrect.Size = new System.Drawing.Size(175, 13);
            this.lbZeroCorrect.TabIndex = 12;
            this.lbZeroCorrect.Text = "Возможная корректировка нуля:";
            // 
            // lbSensorType
            // 
            this.lbSensorType.AutoSize = true;
            this.lbSensorType.Location = new System.Drawing.Point(12, 152);
            this.lbSensorType.Name = "lbSensorType";
            this.lbSensorType.Size = new System.Drawing.Size(72, 13);
            this.lbSensorType.TabIndex = 13;
            this.lbSensorType.Text = "Тип датчика:";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 251);
            this.Controls.Add(this.lbSensorType);
            this.Controls.Add(this.lbZeroCorrect);
            this.Controls.Add(this.lbLastZero);
            this.Controls.Add(this.lbZeroCount);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lbTPnum);
            this.Controls.Add(this.btnRead);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Oblador Правка нуля";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
