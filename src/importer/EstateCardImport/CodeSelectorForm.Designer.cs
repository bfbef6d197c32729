namespace EstateCardImport
{
    partial class CodeSelectorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgvCodes = new System.Windows.Forms.DataGridView();
            this.Code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DoLoad = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IsValuable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.codesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.codesDS = new EstateCardImport.CodesDS();
            this.lblType = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.lblSubType = new System.Windows.Forms.Label();
            this.cbSubType = new System.Windows.Forms.ComboBox();
            this.lblMove = new System.Windows.Forms.Label();
            this.cbMove = new System.Windows.Forms.ComboBox();
            this.lblBalanceDate = new System.Windows.Forms.Label();
            this.dtpBalanceDate = new System.Windows.Forms.DateTimePicker();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCodes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.codesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.codesDS)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvCodes
            // 
            this.dgvCodes.AllowUserToAddRows = false;
            this.dgvCodes.AllowUserToDeleteRows = false;
            this.dgvCodes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvCodes.AutoGenerateColumns = false;
            this.dgvCodes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCodes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Code,
            this.CodeName,
            this.DoLoad,
            this.IsValuable});
            this.dgvCodes.DataSource = this.codesBindingSource;
            this.dgvCodes.Location = new System.Drawing.Point(12, 12);
            this.dgvCodes.MultiSelect = false;
            this.dgvCodes.Name = "dgvCodes";
            this.dgvCodes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCodes.Size = new System.Drawing.Size(616, 220);
            this.dgvCodes.TabIndex = 0;
            // 
            // Code
            // 
            this.Code.DataPropertyName = "Code";
            this.Code.HeaderText = "Код";
            this.Code.Name = "Code";
            this.Code.ReadOnly = true;
            this.Code.Width = 90;
            // 
            // CodeName
            // 
            this.CodeName.DataPropertyName = "Name";
            this.CodeName.HeaderText = "Описание";
            this.CodeName.Name = "CodeName";
            this.CodeName.ReadOnly = true;
            this.CodeName.Width = 340;
            // 
            // DoLoad
            // 
            this.DoLoad.DataPropertyName = "DoLoad";
            this.DoLoad.HeaderText = "Загружать";
            this.DoLoad.Name = "DoLoad";
            this.DoLoad.Width = 70;
            // 
            // IsValuable
            // 
            this.IsValuable.DataPropertyName = "IsValuable";
            this.IsValuable.HeaderText = "Ценное";
            this.IsValuable.Name = "IsValuable";
            this.IsValuable.Width = 70;
            // 
            // codesBindingSource
            // 
            this.codesBindingSource.DataMember = "Codes";
            this.codesBindingSource.DataSource = this.codesDS;
            // 
            // codesDS
            // 
            this.codesDS.DataSetName = "CodesDS";
            // 
            // lblType
            // 
            this.lblType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblType.Location = new System.Drawing.Point(12, 243);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(135, 21);
            this.lblType.Text = "Тип объекта:";
            // 
            // cbType
            // 
            this.cbType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbType.DisplayMember = "Name";
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.Location = new System.Drawing.Point(150, 240);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(478, 21);
            this.cbType.TabIndex = 1;
            this.cbType.ValueMember = "ID";
            // 
            // lblSubType
            // 
            this.lblSubType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSubType.Location = new System.Drawing.Point(12, 270);
            this.lblSubType.Name = "lblSubType";
            this.lblSubType.Size = new System.Drawing.Size(135, 21);
            this.lblSubType.Text = "Вид объекта:";
            // 
            // cbSubType
            // 
            this.cbSubType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSubType.DisplayMember = "Name";
            this.cbSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubType.Location = new System.Drawing.Point(150, 267);
            this.cbSubType.Name = "cbSubType";
            this.cbSubType.Size = new System.Drawing.Size(478, 21);
            this.cbSubType.TabIndex = 2;
            this.cbSubType.ValueMember = "ID";
            // 
            // lblMove
            // 
            this.lblMove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMove.Location = new System.Drawing.Point(12, 297);
            this.lblMove.Name = "lblMove";
            this.lblMove.Size = new System.Drawing.Size(135, 21);
            this.lblMove.Text = "Движение имущества:";
            // 
            // cbMove
            // 
            this.cbMove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbMove.DisplayMember = "Name";
            this.cbMove.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMove.Location = new System.Drawing.Point(150, 294);
            this.cbMove.Name = "cbMove";
            this.cbMove.Size = new System.Drawing.Size(478, 21);
            this.cbMove.TabIndex = 3;
            this.cbMove.ValueMember = "ID";
            // 
            // lblBalanceDate
            // 
            this.lblBalanceDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBalanceDate.Location = new System.Drawing.Point(12, 324);
            this.lblBalanceDate.Name = "lblBalanceDate";
            this.lblBalanceDate.Size = new System.Drawing.Size(135, 21);
            this.lblBalanceDate.Text = "Дата баланса:";
            // 
            // dtpBalanceDate
            // 
            this.dtpBalanceDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dtpBalanceDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpBalanceDate.Location = new System.Drawing.Point(150, 321);
            this.dtpBalanceDate.Name = "dtpBalanceDate";
            this.dtpBalanceDate.Size = new System.Drawing.Size(150, 20);
            this.dtpBalanceDate.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(472, 355);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "ОК";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(553, 355);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CodeSelectorForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(640, 390);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.dtpBalanceDate);
            this.Controls.Add(this.lblBalanceDate);
            this.Controls.Add(this.cbMove);
            this.Controls.Add(this.lblMove);
            this.Controls.Add(this.cbSubType);
            this.Controls.Add(this.lblSubType);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.dgvCodes);
            this.Name = "CodeSelectorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Типы имущества по счетам";
            this.Load += new System.EventHandler(this.CodeSelectorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCodes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.codesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.codesDS)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvCodes;
        private System.Windows.Forms.DataGridViewTextBoxColumn Code;
        private System.Windows.Forms.DataGridViewTextBoxColumn CodeName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DoLoad;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsValuable;
        private System.Windows.Forms.BindingSource codesBindingSource;
        public CodesDS codesDS;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label lblSubType;
        private System.Windows.Forms.ComboBox cbSubType;
        private System.Windows.Forms.Label lblMove;
        private System.Windows.Forms.ComboBox cbMove;
        private System.Windows.Forms.Label lblBalanceDate;
        private System.Windows.Forms.DateTimePicker dtpBalanceDate;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
