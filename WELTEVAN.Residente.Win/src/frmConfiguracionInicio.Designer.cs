namespace WELTEVAN.Residente.Win
{
    partial class frmConfiguracionInicio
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfiguracionInicio));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCerrar = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbInicioDemorado = new System.Windows.Forms.RadioButton();
            this.rbIniciarConSO = new System.Windows.Forms.RadioButton();
            this.rbNoIniciar = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCerrar, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(461, 276);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // btnCerrar
            // 
            this.btnCerrar.BackColor = System.Drawing.Color.Red;
            this.btnCerrar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCerrar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCerrar.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCerrar.ForeColor = System.Drawing.Color.White;
            this.btnCerrar.Location = new System.Drawing.Point(156, 230);
            this.btnCerrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new System.Drawing.Size(148, 42);
            this.btnCerrar.TabIndex = 3;
            this.btnCerrar.Text = "&Cerrar";
            this.btnCerrar.UseVisualStyleBackColor = false;
            this.btnCerrar.Click += new System.EventHandler(this.btnCerrar_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox1, 3);
            this.groupBox1.Controls.Add(this.rbInicioDemorado);
            this.groupBox1.Controls.Add(this.rbIniciarConSO);
            this.groupBox1.Controls.Add(this.rbNoIniciar);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(453, 218);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Configuración de Inicio de la Aplicación";
            // 
            // rbInicioDemorado
            // 
            this.rbInicioDemorado.Location = new System.Drawing.Point(8, 127);
            this.rbInicioDemorado.Margin = new System.Windows.Forms.Padding(4);
            this.rbInicioDemorado.Name = "rbInicioDemorado";
            this.rbInicioDemorado.Size = new System.Drawing.Size(445, 65);
            this.rbInicioDemorado.TabIndex = 2;
            this.rbInicioDemorado.TabStop = true;
            this.rbInicioDemorado.Text = "Ejecutar al inicio demorado (espera un tiempo prudencial para que cargue el SO y luego comienza la aplicación)";
            this.rbInicioDemorado.UseVisualStyleBackColor = true;
            this.rbInicioDemorado.CheckedChanged += new System.EventHandler(this.rbInicioDemorado_CheckedChanged);
            // 
            // rbIniciarConSO
            // 
            this.rbIniciarConSO.AutoSize = true;
            this.rbIniciarConSO.Location = new System.Drawing.Point(8, 85);
            this.rbIniciarConSO.Margin = new System.Windows.Forms.Padding(4);
            this.rbIniciarConSO.Name = "rbIniciarConSO";
            this.rbIniciarConSO.Size = new System.Drawing.Size(142, 21);
            this.rbIniciarConSO.TabIndex = 1;
            this.rbIniciarConSO.TabStop = true;
            this.rbIniciarConSO.Text = "Ejecutar al inicio";
            this.rbIniciarConSO.UseVisualStyleBackColor = true;
            this.rbIniciarConSO.CheckedChanged += new System.EventHandler(this.rbIniciarConSO_CheckedChanged);
            // 
            // rbNoIniciar
            // 
            this.rbNoIniciar.AutoSize = true;
            this.rbNoIniciar.Location = new System.Drawing.Point(8, 38);
            this.rbNoIniciar.Margin = new System.Windows.Forms.Padding(4);
            this.rbNoIniciar.Name = "rbNoIniciar";
            this.rbNoIniciar.Size = new System.Drawing.Size(165, 21);
            this.rbNoIniciar.TabIndex = 0;
            this.rbNoIniciar.TabStop = true;
            this.rbNoIniciar.Text = "No ejecutar al inicio";
            this.rbNoIniciar.UseVisualStyleBackColor = true;
            this.rbNoIniciar.CheckedChanged += new System.EventHandler(this.rbNoIniciar_CheckedChanged);
            // 
            // frmConfiguracionInicio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(461, 276);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfiguracionInicio";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuración de Inicio";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmConfiguracionInicio_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbInicioDemorado;
        private System.Windows.Forms.RadioButton rbIniciarConSO;
        private System.Windows.Forms.RadioButton rbNoIniciar;
        private System.Windows.Forms.Button btnCerrar;
    }
}
