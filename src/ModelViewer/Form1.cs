/*
 * Hosts a native 3D model viewer in a WinForms window: the form keeps a pointer to the native
 * viewer and forwards menu, toolbar, mouse, slider and paint events to Module1 calls, redrawing
 * after most changes. LoadForm binds the engine to the 3D panel's window, and CloseForm destroys
 * that window and releases the engine, so engine calls belong between those two events. Opening a
 * model sets the frame slider's range and which menus are enabled. The camera and selection tools
 * decide whether mouse buttons steer the camera or change the material selection. Material edits
 * walk every selected material through GetSelectedMaterial, geometry edits act on the selected
 * object, and Save As keeps the path, password and export flag so that Save can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ModelViewer
{
    public partial class Form1 : Form
    {
	    /// <summary>
	    /// Native viewer shared by every handler. Besides being passed to ModelViewer calls, it is
	    /// cast to CUltimate3D* for engine calls, and some fields are reached at fixed byte
	    /// offsets. The int at 65268 holds the window handle that LoadForm stores and CloseForm
	    /// destroys.
	    /// </summary>
	    private unsafe CModelViewer* pModelViewer;

	    /// <summary>
	    /// Set together with Password and ExportResources only by SaveFileAs. SaveFile reuses all
	    /// three, and its menu item stays disabled until the first Save As has set them.
	    /// </summary>
	    private string OutputFile;

	    private string Password;

	    private ToolStripMenuItem helpToolStripMenuItem;

	    private ToolStripMenuItem aboutToolStripMenuItem;

	    private ToolStripMenuItem addFrameFromModelToolStripMenuItem;

	    private ToolStrip MainToolStrip;

	    private ToolStripButton DragCameraTool;

	    private ToolStripButton SelectTool;

	    private ToolStripSeparator toolStripSeparator4;

	    private ToolStripButton SolidButton;

	    private ToolStripButton WireFrameButton;

	    private ToolStripMenuItem editmaterialsToolStripMenuItem;

	    private ToolStripMenuItem changeMaterialColorToolStripMenuItem;

	    private ToolStripMenuItem changeMaterialtextureToolStripMenuItem;

	    private ToolStripMenuItem changemultiTexturingToolStripMenuItem;

	    private ToolStripSeparator toolStripSeparator5;

	    private ToolStripMenuItem applyShaderEffectfromFileToolStripMenuItem;

	    private ToolStripMenuItem enableVertextweeningToolStripMenuItem;

	    private ToolStripMenuItem modelInfoToolStripMenuItem;

	    private ToolStripMenuItem helpToolStripMenuItem1;

	    private ToolStripMenuItem selectedMaterialInformationToolStripMenuItem;

	    private ToolStripSeparator toolStripSeparator6;

	    /// <summary>
	    /// Cleared whenever a model is opened, then taken from the Save As dialog.
	    /// </summary>
	    private bool ExportResources;

	    private MenuStrip menuStrip1;

	    private ToolStripMenuItem FileToolStripMenuItem;

	    private ToolStripMenuItem OpenToolStripMenuItem;

	    private ToolStripSeparator toolStripSeparator;

	    private ToolStripMenuItem SaveToolStripMenuItem;

	    private ToolStripMenuItem SaveAsToolStripMenuItem;

	    private ToolStripSeparator toolStripSeparator1;

	    private ToolStripMenuItem QuitToolStripMenuItem;

	    private ToolStripMenuItem EditGeometryToolStripMenuItem;

	    private System.Windows.Forms.Panel Ultimate3DArea;

	    private System.ComponentModel.Container components;

	    private ToolStripMenuItem addLevelOfDetailLoDToolStripMenuItem;

	    private ToolStripMenuItem createShadowOptimizedGeometryToolStripMenuItem;

	    private ToolStripMenuItem recalculateNormalsToolStripMenuItem;

	    private ToolStripMenuItem smoothNormalsToolStripMenuItem;

	    private ToolStripMenuItem addInverseTangentSpaceMatricesToolStripMenuItem;

	    private ToolStripSeparator toolStripSeparator2;

	    private ToolStripSeparator toolStripSeparator3;

	    private ToolStripMenuItem applyCelshadingToolStripMenuItem;

	    private System.Windows.Forms.TableLayoutPanel ContentTable;

	    /// <summary>
	    /// Frame slider: Maximum is the index of the selected object's last frame, and each value
	    /// change shows that frame through U3DUpdateFrame.
	    /// </summary>
	    private TrackBar trackBar1;

	    private ToolStripMenuItem saveScreenshotToolStripMenuItem;

	    /// <summary>
	    /// The form does not create the viewer; it stores the given pointer for its whole lifetime,
	    /// and every handler passes it on.
	    /// </summary>
	    public unsafe Form1(CModelViewer* pModelViewer)
	    {
		    // If InitializeComponent throws, initialized stays false and the partly built form is
		    // disposed instead of leaking its controls.
		    var initialized = false;
		    try
		    {
			    // Set first: under Mono the form's auto-scaling resizes the 3D area inside
			    // InitializeComponent, and U3DResize hands the viewer on.
			    this.pModelViewer = pModelViewer;
			    this.InitializeComponent();
			    initialized = true;
		    }
		    finally
		    {
			    if (!initialized)
			    {
				    base.Dispose(true);
			    }
		    }
	    }

        /// <summary>
        /// Save and Edit materials are ANDed with their current state, so this method can only
        /// switch them off. Save is switched on only by SaveFileAs, and Edit materials only by a
        /// material selection in U3DMouseDown. The other four items follow the flag directly; for
        /// example, false from LoadForm disables all six.
        /// </summary>
        private void SwitchModelLoadedState([MarshalAs(UnmanagedType.U1)] bool ModelLoaded) {
	        SaveToolStripMenuItem.Enabled = ModelLoaded && SaveToolStripMenuItem.Enabled;
	        SaveAsToolStripMenuItem.Enabled = ModelLoaded;
	        saveScreenshotToolStripMenuItem.Enabled = ModelLoaded;
	        EditGeometryToolStripMenuItem.Enabled = ModelLoaded;
	        editmaterialsToolStripMenuItem.Enabled = ModelLoaded && editmaterialsToolStripMenuItem.Enabled;
	        modelInfoToolStripMenuItem.Enabled = ModelLoaded;
        }

        private void DisposeComponents() {
	        if (this.components != null) {
		        this.components.Dispose();
	        }
        }

        /// <summary>
        /// Builds a two-column table (70% and 30%) with three rows. The 23-pixel top row holds the
        /// menu in column 0 and the tool strip in column 1. The filling middle row holds the 3D
        /// panel, and the 30-pixel bottom row holds the frame slider; both span the two columns.
        /// Layout is suspended while items are added and resumed at the end so that it is computed
        /// once, and the start state is Save, Edit materials and the slider disabled, with the
        /// camera tool and solid rendering checked.
        /// </summary>
        private void InitializeComponent() {
	        var componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
	        this.menuStrip1 = new MenuStrip();
	        this.FileToolStripMenuItem = new ToolStripMenuItem();
	        this.OpenToolStripMenuItem = new ToolStripMenuItem();
	        this.toolStripSeparator = new ToolStripSeparator();
	        this.SaveToolStripMenuItem = new ToolStripMenuItem();
	        this.SaveAsToolStripMenuItem = new ToolStripMenuItem();
	        this.saveScreenshotToolStripMenuItem = new ToolStripMenuItem();
	        this.toolStripSeparator1 = new ToolStripSeparator();
	        this.QuitToolStripMenuItem = new ToolStripMenuItem();
	        this.EditGeometryToolStripMenuItem = new ToolStripMenuItem();
	        this.recalculateNormalsToolStripMenuItem = new ToolStripMenuItem();
	        this.smoothNormalsToolStripMenuItem = new ToolStripMenuItem();
	        this.addInverseTangentSpaceMatricesToolStripMenuItem = new ToolStripMenuItem();
	        this.toolStripSeparator2 = new ToolStripSeparator();
	        this.addFrameFromModelToolStripMenuItem = new ToolStripMenuItem();
	        this.enableVertextweeningToolStripMenuItem = new ToolStripMenuItem();
	        this.addLevelOfDetailLoDToolStripMenuItem = new ToolStripMenuItem();
	        this.createShadowOptimizedGeometryToolStripMenuItem = new ToolStripMenuItem();
	        this.toolStripSeparator3 = new ToolStripSeparator();
	        this.applyCelshadingToolStripMenuItem = new ToolStripMenuItem();
	        this.editmaterialsToolStripMenuItem = new ToolStripMenuItem();
	        this.changeMaterialColorToolStripMenuItem = new ToolStripMenuItem();
	        this.changeMaterialtextureToolStripMenuItem = new ToolStripMenuItem();
	        this.changemultiTexturingToolStripMenuItem = new ToolStripMenuItem();
	        this.toolStripSeparator5 = new ToolStripSeparator();
	        this.applyShaderEffectfromFileToolStripMenuItem = new ToolStripMenuItem();
	        this.selectedMaterialInformationToolStripMenuItem = new ToolStripMenuItem();
	        this.helpToolStripMenuItem = new ToolStripMenuItem();
	        this.modelInfoToolStripMenuItem = new ToolStripMenuItem();
	        this.helpToolStripMenuItem1 = new ToolStripMenuItem();
	        this.aboutToolStripMenuItem = new ToolStripMenuItem();
	        this.Ultimate3DArea = new System.Windows.Forms.Panel();
	        this.ContentTable = new System.Windows.Forms.TableLayoutPanel();
	        this.MainToolStrip = new ToolStrip();
	        this.DragCameraTool = new ToolStripButton();
	        this.SelectTool = new ToolStripButton();
	        this.toolStripSeparator4 = new ToolStripSeparator();
	        this.SolidButton = new ToolStripButton();
	        this.WireFrameButton = new ToolStripButton();
	        this.trackBar1 = new TrackBar();
	        this.toolStripSeparator6 = new ToolStripSeparator();
	        this.menuStrip1.SuspendLayout();
	        this.ContentTable.SuspendLayout();
	        this.MainToolStrip.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)this.trackBar1).BeginInit();
	        this.SuspendLayout();
	        this.menuStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
	        var array = new ToolStripItem[4];
	        array[0] = this.FileToolStripMenuItem;
	        array[1] = this.EditGeometryToolStripMenuItem;
	        array[2] = this.editmaterialsToolStripMenuItem;
	        array[3] = this.helpToolStripMenuItem;
	        this.menuStrip1.Items.AddRange(array);
	        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
	        this.menuStrip1.Name = "menuStrip1";
	        this.menuStrip1.Size = new System.Drawing.Size(436, 23);
	        this.menuStrip1.TabIndex = 0;
	        this.menuStrip1.Text = "menuStrip1";
	        var value3 = new ToolStripItem[7];
	        value3[0] = this.OpenToolStripMenuItem;
	        value3[1] = this.toolStripSeparator;
	        value3[2] = this.SaveToolStripMenuItem;
	        value3[3] = this.SaveAsToolStripMenuItem;
	        value3[4] = this.saveScreenshotToolStripMenuItem;
	        value3[5] = this.toolStripSeparator1;
	        value3[6] = this.QuitToolStripMenuItem;
	        this.FileToolStripMenuItem.DropDownItems.AddRange(value3);
	        this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
	        this.FileToolStripMenuItem.Size = new System.Drawing.Size(37, 19);
	        this.FileToolStripMenuItem.Text = "&File";
	        this.OpenToolStripMenuItem.Image = ((System.Drawing.Image)componentResourceManager.GetObject("OpenToolStripMenuItem.Image"));
	        this.OpenToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
	        this.OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
	        this.OpenToolStripMenuItem.ShortcutKeyDisplayString = "";
	        this.OpenToolStripMenuItem.ShortcutKeys = Keys.O | Keys.Control;
	        this.OpenToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
	        this.OpenToolStripMenuItem.Text = "&Open";
	        this.OpenToolStripMenuItem.Click += new System.EventHandler(OpenModel);
	        this.toolStripSeparator.Name = "toolStripSeparator";
	        this.toolStripSeparator.Size = new System.Drawing.Size(234, 6);
	        this.SaveToolStripMenuItem.Enabled = false;
	        this.SaveToolStripMenuItem.Image = ((System.Drawing.Image)componentResourceManager.GetObject("SaveToolStripMenuItem.Image"));
	        this.SaveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
	        this.SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
	        this.SaveToolStripMenuItem.ShortcutKeyDisplayString = "";
	        this.SaveToolStripMenuItem.ShortcutKeys = Keys.S | Keys.Control;
	        this.SaveToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
	        this.SaveToolStripMenuItem.Text = "&Save";
	        this.SaveToolStripMenuItem.Click += new System.EventHandler(SaveFile);
	        this.SaveAsToolStripMenuItem.Name = "SaveAsToolStripMenuItem";
	        this.SaveAsToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
	        this.SaveAsToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
	        this.SaveAsToolStripMenuItem.Text = "Save &as";
	        this.SaveAsToolStripMenuItem.Click += new System.EventHandler(SaveFileAs);
	        this.saveScreenshotToolStripMenuItem.Name = "saveScreenshotToolStripMenuItem";
	        this.saveScreenshotToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
	        this.saveScreenshotToolStripMenuItem.Text = "Save s&creenshot";
	        this.saveScreenshotToolStripMenuItem.Click += new System.EventHandler(saveScreenshotToolStripMenuItem_Click);
	        this.toolStripSeparator1.Name = "toolStripSeparator1";
	        this.toolStripSeparator1.Size = new System.Drawing.Size(234, 6);
	        this.QuitToolStripMenuItem.Name = "QuitToolStripMenuItem";
	        this.QuitToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
	        this.QuitToolStripMenuItem.Text = "&Quit";
	        this.QuitToolStripMenuItem.Click += new System.EventHandler(QuitToolStripMenuItem_Click);
	        var value = new ToolStripItem[10];
	        value[0] = this.recalculateNormalsToolStripMenuItem;
	        value[1] = this.smoothNormalsToolStripMenuItem;
	        value[2] = this.addInverseTangentSpaceMatricesToolStripMenuItem;
	        value[3] = this.toolStripSeparator2;
	        value[4] = this.addFrameFromModelToolStripMenuItem;
	        value[5] = this.enableVertextweeningToolStripMenuItem;
	        value[6] = this.addLevelOfDetailLoDToolStripMenuItem;
	        value[7] = this.createShadowOptimizedGeometryToolStripMenuItem;
	        value[8] = this.toolStripSeparator3;
	        value[9] = this.applyCelshadingToolStripMenuItem;
	        this.EditGeometryToolStripMenuItem.DropDownItems.AddRange(value);
	        this.EditGeometryToolStripMenuItem.Name = "EditGeometryToolStripMenuItem";
	        this.EditGeometryToolStripMenuItem.Size = new System.Drawing.Size(89, 19);
	        this.EditGeometryToolStripMenuItem.Text = "Edit &geomety";
	        this.recalculateNormalsToolStripMenuItem.Name = "recalculateNormalsToolStripMenuItem";
	        this.recalculateNormalsToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.recalculateNormalsToolStripMenuItem.Text = "Recalculate &normals";
	        this.recalculateNormalsToolStripMenuItem.Click += new System.EventHandler(recalculateNormalsToolStripMenuItem_Click);
	        this.smoothNormalsToolStripMenuItem.Name = "smoothNormalsToolStripMenuItem";
	        this.smoothNormalsToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.smoothNormalsToolStripMenuItem.Text = "&Smooth normals";
	        this.smoothNormalsToolStripMenuItem.Click += new System.EventHandler(smoothNormalsToolStripMenuItem_Click);
	        this.addInverseTangentSpaceMatricesToolStripMenuItem.Name = "addInverseTangentSpaceMatricesToolStripMenuItem";
	        this.addInverseTangentSpaceMatricesToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.addInverseTangentSpaceMatricesToolStripMenuItem.Text = "Add inverse &tangent space matrices";
	        this.addInverseTangentSpaceMatricesToolStripMenuItem.Click += new System.EventHandler(addInverseTangentSpaceMatricesToolStripMenuItem_Click);
	        this.toolStripSeparator2.Name = "toolStripSeparator2";
	        this.toolStripSeparator2.Size = new System.Drawing.Size(259, 6);
	        this.addFrameFromModelToolStripMenuItem.Name = "addFrameFromModelToolStripMenuItem";
	        this.addFrameFromModelToolStripMenuItem.ShortcutKeyDisplayString = "";
	        this.addFrameFromModelToolStripMenuItem.ShortcutKeys = Keys.F | Keys.Control;
	        this.addFrameFromModelToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.addFrameFromModelToolStripMenuItem.Text = "Add &frame from model";
	        this.addFrameFromModelToolStripMenuItem.Click += new System.EventHandler(addFrameFromModelToolStripMenuItem_Click);
	        this.enableVertextweeningToolStripMenuItem.Name = "enableVertextweeningToolStripMenuItem";
	        this.enableVertextweeningToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.enableVertextweeningToolStripMenuItem.Text = "Enable &vertex-tweening";
	        this.enableVertextweeningToolStripMenuItem.Click += new System.EventHandler(enableVertextweeningToolStripMenuItem_Click);
	        this.addLevelOfDetailLoDToolStripMenuItem.Name = "addLevelOfDetailLoDToolStripMenuItem";
	        this.addLevelOfDetailLoDToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.addLevelOfDetailLoDToolStripMenuItem.Text = "Add &level of detail (LoD)";
	        this.addLevelOfDetailLoDToolStripMenuItem.Click += new System.EventHandler(addLevelOfDetailLoDToolStripMenuItem_Click);
	        this.createShadowOptimizedGeometryToolStripMenuItem.Name = "createShadowOptimizedGeometryToolStripMenuItem";
	        this.createShadowOptimizedGeometryToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.createShadowOptimizedGeometryToolStripMenuItem.Text = "Create &shadow optimized geometry";
	        this.createShadowOptimizedGeometryToolStripMenuItem.Click += new System.EventHandler(createShadowOptimizedGeometryToolStripMenuItem_Click);
	        this.toolStripSeparator3.Name = "toolStripSeparator3";
	        this.toolStripSeparator3.Size = new System.Drawing.Size(259, 6);
	        this.applyCelshadingToolStripMenuItem.Name = "applyCelshadingToolStripMenuItem";
	        this.applyCelshadingToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
	        this.applyCelshadingToolStripMenuItem.Text = "Apply &cel-shading";
	        this.applyCelshadingToolStripMenuItem.Click += new System.EventHandler(applyCelshadingToolStripMenuItem_Click);
	        var value2 = new ToolStripItem[7];
	        value2[0] = this.changeMaterialColorToolStripMenuItem;
	        value2[1] = this.changeMaterialtextureToolStripMenuItem;
	        value2[2] = this.changemultiTexturingToolStripMenuItem;
	        value2[3] = this.toolStripSeparator5;
	        value2[4] = this.applyShaderEffectfromFileToolStripMenuItem;
	        value2[5] = this.toolStripSeparator6;
	        value2[6] = this.selectedMaterialInformationToolStripMenuItem;
	        this.editmaterialsToolStripMenuItem.DropDownItems.AddRange(value2);
	        this.editmaterialsToolStripMenuItem.Enabled = false;
	        this.editmaterialsToolStripMenuItem.Name = "editmaterialsToolStripMenuItem";
	        this.editmaterialsToolStripMenuItem.Size = new System.Drawing.Size(90, 19);
	        this.editmaterialsToolStripMenuItem.Text = "Edit &materials";
	        this.changeMaterialColorToolStripMenuItem.Name = "changeMaterialColorToolStripMenuItem";
	        this.changeMaterialColorToolStripMenuItem.ShortcutKeys = Keys.C | Keys.Control;
	        this.changeMaterialColorToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
	        this.changeMaterialColorToolStripMenuItem.Text = "&Change material color";
	        this.changeMaterialColorToolStripMenuItem.Click += new System.EventHandler(changeMaterialColorToolStripMenuItem_Click);
	        this.changeMaterialtextureToolStripMenuItem.Name = "changeMaterialtextureToolStripMenuItem";
	        this.changeMaterialtextureToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
	        this.changeMaterialtextureToolStripMenuItem.Text = "Change material &texture";
	        this.changeMaterialtextureToolStripMenuItem.Click += new System.EventHandler(changeMaterialtextureToolStripMenuItem_Click);
	        this.changemultiTexturingToolStripMenuItem.Name = "changemultiTexturingToolStripMenuItem";
	        this.changemultiTexturingToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
	        this.changemultiTexturingToolStripMenuItem.Text = "Change &multi texturing";
	        this.changemultiTexturingToolStripMenuItem.Click += new System.EventHandler(changemultiTexturingToolStripMenuItem_Click);
	        this.toolStripSeparator5.Name = "toolStripSeparator5";
	        this.toolStripSeparator5.Size = new System.Drawing.Size(232, 6);
	        this.applyShaderEffectfromFileToolStripMenuItem.Name = "applyShaderEffectfromFileToolStripMenuItem";
	        this.applyShaderEffectfromFileToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
	        this.applyShaderEffectfromFileToolStripMenuItem.Text = "Apply shader &effect (from file)";
	        this.applyShaderEffectfromFileToolStripMenuItem.Click += new System.EventHandler(applyShaderEffectfromFileToolStripMenuItem_Click);
	        this.selectedMaterialInformationToolStripMenuItem.Name = "selectedMaterialInformationToolStripMenuItem";
	        this.selectedMaterialInformationToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
	        this.selectedMaterialInformationToolStripMenuItem.Text = "Selected material &information";
	        this.selectedMaterialInformationToolStripMenuItem.Click += new System.EventHandler(selectedMaterialInformationToolStripMenuItem_Click);
	        var array3 = new ToolStripItem[3];
	        array3[0] = this.modelInfoToolStripMenuItem;
	        array3[1] = this.helpToolStripMenuItem1;
	        array3[2] = this.aboutToolStripMenuItem;
	        this.helpToolStripMenuItem.DropDownItems.AddRange(array3);
	        this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
	        this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 19);
	        this.helpToolStripMenuItem.Text = "&Help";
	        this.modelInfoToolStripMenuItem.Name = "modelInfoToolStripMenuItem";
	        this.modelInfoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
	        this.modelInfoToolStripMenuItem.Text = "&Model info";
	        this.modelInfoToolStripMenuItem.Click += new System.EventHandler(modelInfoToolStripMenuItem_Click);
	        this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
	        this.helpToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
	        this.helpToolStripMenuItem1.Text = "Help";
	        this.helpToolStripMenuItem1.Click += new System.EventHandler(helpToolStripMenuItem1_Click);
	        this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
	        this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
	        this.aboutToolStripMenuItem.Text = "&About";
	        this.aboutToolStripMenuItem.Click += new System.EventHandler(aboutToolStripMenuItem_Click);
	        this.Ultimate3DArea.AutoSize = true;
	        this.ContentTable.SetColumnSpan(this.Ultimate3DArea, 2);
	        this.Ultimate3DArea.Cursor = System.Windows.Forms.Cursors.Hand;
	        this.Ultimate3DArea.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.Ultimate3DArea.Location = new System.Drawing.Point(3, 26);
	        this.Ultimate3DArea.Name = "Ultimate3DArea";
	        this.Ultimate3DArea.Size = new System.Drawing.Size(618, 385);
	        this.Ultimate3DArea.TabIndex = 1;
	        this.Ultimate3DArea.MouseMove += new MouseEventHandler(U3DMouseMove);
	        this.Ultimate3DArea.MouseDown += new MouseEventHandler(U3DMouseDown);
	        this.Ultimate3DArea.MouseUp += new MouseEventHandler(U3DMouseUp);
	        this.Ultimate3DArea.SizeChanged += new System.EventHandler(U3DResize);
	        this.ContentTable.ColumnCount = 2;
	        this.ContentTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70f));
	        this.ContentTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30f));
	        this.ContentTable.Controls.Add(this.MainToolStrip, 1, 0);
	        this.ContentTable.Controls.Add(this.Ultimate3DArea, 0, 1);
	        this.ContentTable.Controls.Add(this.trackBar1, 0, 2);
	        this.ContentTable.Controls.Add(this.menuStrip1, 0, 0);
	        this.ContentTable.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.ContentTable.Location = new System.Drawing.Point(0, 0);
	        this.ContentTable.Name = "ContentTable";
	        this.ContentTable.RowCount = 3;
	        this.ContentTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23f));
	        this.ContentTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
	        this.ContentTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
	        this.ContentTable.Size = new System.Drawing.Size(624, 444);
	        this.ContentTable.TabIndex = 2;
	        this.MainToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
	        var array2 = new ToolStripItem[5];
	        array2[0] = this.DragCameraTool;
	        array2[1] = this.SelectTool;
	        array2[2] = this.toolStripSeparator4;
	        array2[3] = this.SolidButton;
	        array2[4] = this.WireFrameButton;
	        this.MainToolStrip.Items.AddRange(array2);
	        this.MainToolStrip.Location = new System.Drawing.Point(436, 0);
	        this.MainToolStrip.Name = "MainToolStrip";
	        this.MainToolStrip.Size = new System.Drawing.Size(188, 23);
	        this.MainToolStrip.TabIndex = 3;
	        this.MainToolStrip.Text = "MainToolStrip";
	        this.DragCameraTool.Checked = true;
	        this.DragCameraTool.CheckState = System.Windows.Forms.CheckState.Checked;
	        this.DragCameraTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	        this.DragCameraTool.Image = ((System.Drawing.Image)componentResourceManager.GetObject("DragCameraTool.Image"));
	        this.DragCameraTool.ImageTransparentColor = System.Drawing.Color.Magenta;
	        this.DragCameraTool.Name = "DragCameraTool";
	        this.DragCameraTool.Size = new System.Drawing.Size(23, 20);
	        this.DragCameraTool.Text = "DragCameraTool";
	        this.DragCameraTool.ToolTipText = "Drag camera tool";
	        this.DragCameraTool.Click += new System.EventHandler(DragCameraTool_Click);
	        this.SelectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	        this.SelectTool.Image = ((System.Drawing.Image)componentResourceManager.GetObject("SelectTool.Image"));
	        this.SelectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
	        this.SelectTool.Name = "SelectTool";
	        this.SelectTool.Size = new System.Drawing.Size(23, 20);
	        this.SelectTool.Text = "SelectTool";
	        this.SelectTool.ToolTipText = "Material selection tool";
	        this.SelectTool.Click += new System.EventHandler(SelectTool_Click);
	        this.toolStripSeparator4.Name = "toolStripSeparator4";
	        this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
	        this.SolidButton.Checked = true;
	        this.SolidButton.CheckState = System.Windows.Forms.CheckState.Checked;
	        this.SolidButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	        this.SolidButton.Image = ((System.Drawing.Image)componentResourceManager.GetObject("SolidButton.Image"));
	        this.SolidButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	        this.SolidButton.Name = "SolidButton";
	        this.SolidButton.Size = new System.Drawing.Size(23, 20);
	        this.SolidButton.Text = "SolidButton";
	        this.SolidButton.ToolTipText = "Solid rendering";
	        this.SolidButton.Click += new System.EventHandler(SolidButton_Click);
	        this.WireFrameButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	        this.WireFrameButton.Image = ((System.Drawing.Image)componentResourceManager.GetObject("WireFrameButton.Image"));
	        this.WireFrameButton.ImageTransparentColor = System.Drawing.Color.Magenta;
	        this.WireFrameButton.Name = "WireFrameButton";
	        this.WireFrameButton.Size = new System.Drawing.Size(23, 20);
	        this.WireFrameButton.Text = "WireFrameButton";
	        this.WireFrameButton.ToolTipText = "Wire frame rendering";
	        this.WireFrameButton.Click += new System.EventHandler(WireFrameButton_Click);
	        this.ContentTable.SetColumnSpan(this.trackBar1, 2);
	        this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.trackBar1.Enabled = false;
	        this.trackBar1.Location = new System.Drawing.Point(3, 417);
	        this.trackBar1.Maximum = 0;
	        this.trackBar1.Name = "trackBar1";
	        this.trackBar1.Size = new System.Drawing.Size(618, 24);
	        this.trackBar1.TabIndex = 2;
	        this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
	        this.trackBar1.ValueChanged += new System.EventHandler(U3DUpdateFrame);
	        this.toolStripSeparator6.Name = "toolStripSeparator6";
	        this.toolStripSeparator6.Size = new System.Drawing.Size(232, 6);
	        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.ClientSize = new System.Drawing.Size(624, 444);
	        this.Controls.Add(this.ContentTable);
	        this.Icon = ((System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon"));
	        this.MainMenuStrip = this.menuStrip1;
	        this.Name = "Form1";
	        this.Text = "Ultimate 3D Model Viewer";
	        this.Load += new System.EventHandler(LoadForm);
	        this.Paint += new System.Windows.Forms.PaintEventHandler(Render);
	        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(CloseForm);
	        this.Move += new System.EventHandler(Form1_Move);
	        this.KeyDown += new System.Windows.Forms.KeyEventHandler(RenderOnKey);
	        this.menuStrip1.ResumeLayout(false);
	        this.menuStrip1.PerformLayout();
	        this.ContentTable.ResumeLayout(false);
	        this.ContentTable.PerformLayout();
	        this.MainToolStrip.ResumeLayout(false);
	        this.MainToolStrip.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)this.trackBar1).EndInit();
	        this.ResumeLayout(false);
        }


        /// <summary>
        /// Close raises FormClosed, so quitting from the menu runs CloseForm's engine release just
        /// as closing the window does.
        /// </summary>
        private void QuitToolStripMenuItem_Click(object sender, EventArgs e) {
	        Close();
        }

        /// <summary>
        /// Runs after the window has closed: the panel handle stored by LoadForm is destroyed and
        /// its field set to 0, then the engine is released through the same pointer cast to
        /// CUltimate3D*.
        /// </summary>
        private unsafe void CloseForm(object sender, FormClosedEventArgs e) {
	        var pModelViewer = this.pModelViewer;
	        Module1.DestroyWindow((HWND__*)(*(int*)((nint)pModelViewer + 65268)));
	        *(int*)((nint)pModelViewer + 65268) = 0;
	        Module1.Ultimate3DRelease((CUltimate3D*)pModelViewer);
	        *((byte*)pModelViewer + 65272) = 1;
        }

        /// <summary>
        /// Cancel is detected through FileName: a cancelled dialog leaves it empty, which fails the
        /// test for more than 2 characters. After a load attempt, the slider and menus are rebuilt
        /// from whatever the viewer then reports as selected.
        /// </summary>
        private unsafe void OpenModel(object sender, EventArgs e) {
            using (var openFileDialog = new OpenFileDialog()) {
                openFileDialog.Filter =
                    "All supported model files (*.3ds, *.x, *.an8, *.md2, *.ms3d, *.u3d)|*.3ds;*.x;*.an8;*.md2;*.ms3d;*.u3d|3D Studio Max files (*.3ds)|*.3ds|DirectX model files (*.x)|*.x|Anim8or model files (*.an8)|*.an8|Quake II model files (*.md2)|*.md2|Milkshape 3D model files (*.ms3d)|*.ms3d|Ultimate 3D model files (*.u3d)|*.u3d";
                openFileDialog.ShowDialog();
                if (openFileDialog.FileName != null && openFileDialog.FileName.Length > 2) {
                    var fileName = Module1.StringToCharArray(openFileDialog.FileName);
                    // GetFilePassword asks for a password only for .u3d files; other types pass an
                    // empty string.
                    var password = Module1.StringToCharArray(GetFilePassword(openFileDialog.FileName));
                    // Opening a new model clears the export flag left by an earlier Save As.
                    ExportResources = false;
                    Module1.ModelViewerLoadModel(this.pModelViewer, fileName, password);
                    // The strings from StringToCharArray are released with delete_array after the
                    // native call, in both this method and the save paths; each pointer is checked
                    // for null before release.
                    if (fileName != null) {
                        Module1.delete_array(fileName);
                    }

                    if (password != null) {
                        Module1.delete_array(password);
                    }

                    // A selected object means a model is loaded in the selected slot.
                    if (Module1.ModelViewerGetSelectedObject(this.pModelViewer) != null) {
                        // The frame slider is only usable when the model reports more than one
                        // frame; with exactly one frame it stays disabled and its maximum, the last
                        // frame's index, is 0.
                        this.trackBar1.Enabled = Module1.ObjectGetFrameCount(Module1.ModelViewerGetSelectedObject(this.pModelViewer)) > 1u;
                        // For example, with 5 frames the slider is enabled and Maximum becomes 4.
                        var frameCount = Module1.ObjectGetFrameCount(Module1.ModelViewerGetSelectedObject(this.pModelViewer));
                        this.trackBar1.Maximum = frameCount - 1;
                        // Setting Value to 0 raises ValueChanged, and so U3DUpdateFrame, only if
                        // the slider was on another frame before.
                        this.trackBar1.Value = 0;
                    } else {
                        this.trackBar1.Enabled = false;
                        this.trackBar1.Maximum = 0;
                        this.trackBar1.Value = 0;
                    }

                    Module1.ModelViewerRender(this.pModelViewer);
                    // Save stays off after an open so that Ctrl+S cannot write the new model to
                    // the path of an earlier Save As. Edit materials stays off until a material is
                    // selected.
                    SaveToolStripMenuItem.Enabled = false;
                    editmaterialsToolStripMenuItem.Enabled = false;
                }

                // Runs on cancel too, so after a cancel that follows a successful load the
                // model-dependent items keep matching the still selected object.
                SwitchModelLoadedState(Module1.ModelViewerGetSelectedObject(this.pModelViewer) != null);
            }
        }

        /// <summary>
        /// Passes the panel's size, not the form's, to the viewer and then redraws.
        /// </summary>
        private unsafe void U3DResize(object sender, EventArgs e) {
	        Module1.ModelViewerResize(this.pModelViewer, this.Ultimate3DArea.Width, this.Ultimate3DArea.Height);
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        /// <summary>
        /// With the camera tool, each button switches on one camera mode: left rotates, middle
        /// positions and right moves. With the select tool, left calls ModelViewerSelectMaterial
        /// with true and right calls it with false. A middle click changes no selection but still
        /// refreshes the menu state.
        /// </summary>
        private unsafe void U3DMouseDown(object sender, MouseEventArgs e) {
	        if (this.DragCameraTool.Checked) {
		        if (e.Button == MouseButtons.Left) {
			        Module1.ModelViewerSetRotateCamera(this.pModelViewer, true);
		        }

		        if (e.Button == MouseButtons.Middle) {
			        Module1.ModelViewerSetPositionCamera(this.pModelViewer, true);
		        }

		        if (e.Button == MouseButtons.Right) {
			        Module1.ModelViewerSetMoveCamera(this.pModelViewer, true);
		        }
	        } else {
		        if (e.Button == MouseButtons.Left) {
			        Module1.ModelViewerSelectMaterial(this.pModelViewer, true);
			        Module1.ModelViewerRender(this.pModelViewer);
		        }

		        if (e.Button == MouseButtons.Right) {
			        Module1.ModelViewerSelectMaterial(this.pModelViewer, false);
			        Module1.ModelViewerRender(this.pModelViewer);
		        }

		        // Material menus are enabled only while materials are selected after the
		        // selection change.
		        this.editmaterialsToolStripMenuItem.Enabled =
			        Module1.ModelViewerGetMaterialCount(this.pModelViewer) != 0;
	        }
        }

        /// <summary>
        /// Clears the flag that U3DMouseDown set for the same button; in select mode there is
        /// nothing to undo.
        /// </summary>
        private unsafe void U3DMouseUp(object sender, MouseEventArgs e) {
	        if (this.DragCameraTool.Checked) {
		        if (e.Button == MouseButtons.Left) {
			        Module1.ModelViewerSetRotateCamera(this.pModelViewer, false);
		        }

		        if (e.Button == MouseButtons.Middle) {
			        Module1.ModelViewerSetPositionCamera(this.pModelViewer, false);
		        }

		        if (e.Button == MouseButtons.Right) {
			        Module1.ModelViewerSetMoveCamera(this.pModelViewer, false);
		        }
	        }
        }

        /// <summary>
        /// Called on every move in either tool; the button flags from U3DMouseDown and U3DMouseUp
        /// are the only camera state this form sets.
        /// </summary>
        private unsafe void U3DMouseMove(object sender, MouseEventArgs e) {
	        Module1.ModelViewerUpdateCamera(this.pModelViewer);
        }

        /// <summary>
        /// Form repaints redraw the 3D view through the engine, as do moves, resizes and the R key.
        /// </summary>
        private unsafe void Render(object sender, PaintEventArgs e) {
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        /// <summary>
        /// Only R forces a redraw; other keys are ignored.
        /// </summary>
        private unsafe void RenderOnKey(object sender, KeyEventArgs e) {
	        if (e.KeyCode == Keys.R) {
		        Module1.ModelViewerRender(this.pModelViewer);
	        }
        }

        /// <summary>
        /// The dialog supplies the path, password and export flag. A path of 2 or fewer characters
        /// ends the method early and keeps the settings of an earlier Save As. Otherwise the values
        /// are stored for SaveFile before saving.
        /// </summary>
        private unsafe void SaveFileAs(object sender, EventArgs e) {
	        using (var fSaveEncrypted = new FSaveEncrypted()) {
		        fSaveEncrypted.ShowDialog();
		        if (fSaveEncrypted.OutputFile.Length <= 2) {
			        return;
		        }
		        this.OutputFile = fSaveEncrypted.OutputFile;
		        this.Password = fSaveEncrypted.Password;
		        this.ExportResources = fSaveEncrypted.ExportResources;
		        var fileName = Module1.StringToCharArray(this.OutputFile);
		        var password = Module1.StringToCharArray(this.Password);
		        Module1.ModelViewerSaveModel(this.pModelViewer, fileName, password, this.ExportResources);
		        if (fileName != null) {
			        Module1.delete_array(fileName);
		        }

		        if (password != null) {
			        Module1.delete_array(password);
		        }

		        // From now on, Save and Ctrl+S repeat this save without showing the dialog.
		        SaveToolStripMenuItem.Enabled = true;
	        }
        }

        private unsafe void addInverseTangentSpaceMatricesToolStripMenuItem_Click(object sender, EventArgs e) {
	        if (Module1.ModelViewerGetSelectedObject(this.pModelViewer) != null) {
		        // Only runs when a model is loaded; the same selected object check as in OpenModel
		        // guards every per-model action below.
		        Module1.ObjectAddInverseTangentSpaceMatrices((int)Module1.ModelViewerGetSelectedObject(this.pModelViewer));
		        Module1.ModelViewerRender(this.pModelViewer);
	        }
        }

        /// <summary>
        /// Moving the slider to, say, 3 sets frame 3 of the selected object and redraws; with no
        /// selected object nothing happens.
        /// </summary>
        private unsafe void U3DUpdateFrame(object sender, EventArgs e) {
	        if (Module1.ModelViewerGetSelectedObject(this.pModelViewer) != null) {
		        Module1.ObjectSetFrame((int)Module1.ModelViewerGetSelectedObject(this.pModelViewer),
			        this.trackBar1.Value, 0f, 0f);
		        Module1.ModelViewerRender(this.pModelViewer);
	        }
        }

        /// <summary>
        /// Redraws whenever the form is moved.
        /// </summary>
        private unsafe void Form1_Move(object sender, EventArgs e) {
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        /// <summary>
        /// A level is added only when the dialog's AddLoD flag is set; the camera distance and
        /// chosen LoD go to the selected object as entered.
        /// </summary>
        private unsafe void addLevelOfDetailLoDToolStripMenuItem_Click(object sender, EventArgs e) {
	        if (Module1.ModelViewerGetSelectedObject(this.pModelViewer) != null) {
		        using (var addLod = new AddLod()) {
			        addLod.ShowDialog();
			        if (addLod.AddLoD) {
				        var cameraDistance = addLod.CameraDistance;
				        var chosenLoD = addLod.ChosenLoD;
				        Module1.ObjectAddLevelOfDetail((int)Module1.ModelViewerGetSelectedObject(this.pModelViewer), cameraDistance,
					        chosenLoD);
			        }
		        }
	        }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            using var fAbout = new FAbout();
	        fAbout.ShowDialog();
        }

        /// <summary>
        /// Uses the same cancel test and .u3d password prompt as OpenModel, then rereads the frame
        /// count to reset the slider. If the count grows from 1 to 2, the slider becomes enabled
        /// with Maximum 1.
        /// </summary>
        private unsafe void addFrameFromModelToolStripMenuItem_Click(object sender, EventArgs e) {
            using var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter =
                "All supported model files (*.3ds, *.x, *.an8, *.md2, *.ms3d, *.u3d)|*.3ds;*.x;*.an8;*.md2;*.ms3d;*.u3d|3D Studio Max files (*.3ds)|*.3ds|DirectX model files (*.x)|*.x|Anim8or model files (*.an8)|*.an8|Quake II model files (*.md2)|*.md2|Milkshape 3D model files (*.ms3d)|*.ms3d|Ultimate 3D model files (*.u3d)|*.u3d";
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == null) {
                return;
            }

            if (openFileDialog.FileName.Length <= 2) {
                return;
            }

            var fileName = Module1.StringToCharArray(openFileDialog.FileName);
            var password = Module1.StringToCharArray(GetFilePassword(openFileDialog.FileName));
            Module1.ObjectAddFrameFromModel((int)Module1.ModelViewerGetSelectedObject(this.pModelViewer), fileName, password);
            if (password != null) {
                Module1.delete_array(password);
            }

            if (fileName != null) {
                Module1.delete_array(fileName);
            }

            if (Module1.ModelViewerGetSelectedObject(this.pModelViewer) == null) {
                return;
            }

            this.trackBar1.Enabled = Module1.ObjectGetFrameCount(Module1.ModelViewerGetSelectedObject(this.pModelViewer)) > 1u;
            var frameCount = Module1.ObjectGetFrameCount(Module1.ModelViewerGetSelectedObject(this.pModelViewer));
            this.trackBar1.Maximum = frameCount - 1;
            this.trackBar1.Value = 0;
        }

        /// <summary>
        /// The select and camera tools work as a radio pair. Clicking the checked one does nothing;
        /// clicking the other swaps the checks and the cursor, which is the default arrow for
        /// selecting and the hand for the camera.
        /// </summary>
        private void SelectTool_Click(object sender, EventArgs e) {
	        if (!this.SelectTool.Checked) {
		        this.SelectTool.Checked = true;
		        this.DragCameraTool.Checked = false;
		        this.Ultimate3DArea.Cursor = System.Windows.Forms.Cursors.Default;
	        }
        }

        /// <summary>
        /// Mirror of SelectTool_Click, restoring the hand cursor.
        /// </summary>
        private void DragCameraTool_Click(object sender, EventArgs e) {
	        if (!this.DragCameraTool.Checked) {
		        this.DragCameraTool.Checked = true;
		        this.SelectTool.Checked = false;
		        this.Ultimate3DArea.Cursor = System.Windows.Forms.Cursors.Hand;
	        }
        }

        private unsafe void enableVertextweeningToolStripMenuItem_Click(object sender, EventArgs e) {
	        Module1.ObjectEnableVertexTweening((int)Module1.ModelViewerGetSelectedObject(this.pModelViewer));
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        private unsafe void helpToolStripMenuItem1_Click(object sender, EventArgs e) {
            using var fHelpFile = new FHelpFile();
	        fHelpFile.ShowDialog();
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        /// <summary>
        /// Reading Handle creates the panel's window if it does not exist yet, so the stored value
        /// always names a real window.
        /// </summary>
        private unsafe void LoadForm(object sender, EventArgs e) {
	        // The engine draws into the 3D area, so it starts on that panel's window.
	        *(int*)((nint)this.pModelViewer + 65268) = this.Ultimate3DArea.Handle.ToInt32();
	        Module1.Ultimate3DInitialize((CUltimate3D*)this.pModelViewer, this.Ultimate3DArea.Width, this.Ultimate3DArea.Height);
	        // No model is loaded at start, so the save, geometry and info items begin disabled.
	        SwitchModelLoadedState(false);
        }

        /// <summary>
        /// The extension test ignores case: "Tree.U3D" prompts while "tree.x" returns an empty
        /// string. InputBox returns an empty string when the user cancels, and that becomes the
        /// password.
        /// </summary>
        private string GetFilePassword(string FileName) {
	        // Only the viewer's own .u3d files carry a password.
	        if (!FileName.ToLower().EndsWith(".u3d")) {
		        return "";
	        }

	        return Microsoft.VisualBasic.Interaction.InputBox("Password of " + FileName + ":", "Password");
        }

        /// <summary>
        /// Reuses the path, password and export flag from the last Save As; the menu item is
        /// enabled only after one.
        /// </summary>
        private unsafe void SaveFile(object sender, EventArgs e) {
	        var fileName = Module1.StringToCharArray(this.OutputFile);
	        var password = Module1.StringToCharArray(this.Password);
	        Module1.ModelViewerSaveModel(this.pModelViewer, fileName, password, this.ExportResources);
	        Module1.delete_array(fileName);
	        Module1.delete_array(password);
        }

        private unsafe void saveScreenshotToolStripMenuItem_Click(object sender, EventArgs e) {
	        using var saveFileDialog = new SaveFileDialog();
	        saveFileDialog.Filter = "Bitmaps (*.bmp)|*.bmp|Portable network graphics (*.png)|*.png|JPEG image files (*.jpg)|*.jpg";
	        saveFileDialog.ShowDialog();
	        if (saveFileDialog.FileName != null && saveFileDialog.FileName.Length > 2) {
		        var fileName = Module1.StringToCharArray(saveFileDialog.FileName);
		        // Draws once more right before the capture so that the saved image shows the
		        // current state.
		        Module1.ModelViewerRender(this.pModelViewer);
		        Module1.Ultimate3DSaveScreenshot((CUltimate3D*)this.pModelViewer, fileName);
		        Module1.delete_array(fileName);
	        }
        }

        /// <summary>
        /// Runs one geometry edit on the selected object, when a model is loaded, and redraws.
        /// </summary>
        private unsafe void EditGeometry(Action<int> Edit) {
	        // The Object functions take the object as an int, and 0 means nothing is selected.
	        // With no model loaded, both the edit and the redraw are skipped.
	        var obj = (int)Module1.ModelViewerGetSelectedObject(this.pModelViewer);
	        if (obj != 0) {
		        Edit(obj);
		        Module1.ModelViewerRender(this.pModelViewer);
	        }
        }

        private void recalculateNormalsToolStripMenuItem_Click(object sender, EventArgs e) {
	        // Each of these four items hands a single Object function to EditGeometry.
	        EditGeometry(Module1.ObjectRecalculateNormals);
        }

        private void smoothNormalsToolStripMenuItem_Click(object sender, EventArgs e) {
	        EditGeometry(Module1.ObjectSmoothNormals);
        }

        private void createShadowOptimizedGeometryToolStripMenuItem_Click(object sender, EventArgs e) {
	        EditGeometry(Module1.ObjectCreateShadowOptimizedGeometry);
        }

        private void applyCelshadingToolStripMenuItem_Click(object sender, EventArgs e) {
	        EditGeometry(Module1.ObjectApplyCelShading);
        }

        /// <summary>
        /// ModelViewerGetMaterial turns selection slot i into a material index of the selected
        /// object, and ObjectGetMaterial returns that material; slot 0 is the first selected
        /// material.
        /// </summary>
        private unsafe CMaterial* GetSelectedMaterial(ushort iSelectedMaterial) {
	        return Module1.ObjectGetMaterial(Module1.ModelViewerGetSelectedObject(this.pModelViewer),
		        Module1.ModelViewerGetMaterial(this.pModelViewer, iSelectedMaterial));
        }

        /// <summary>
        /// Offset is a byte offset into the material where a color value sits. That value is built
        /// into a 128-bit color and packed to 32 bits. The bytes are then read from low to high as
        /// blue, green, red and alpha, the layout of a 32-bit ARGB value stored low byte first.
        /// </summary>
        private unsafe System.Drawing.Color GetMaterialColor(CMaterial* material, int Offset) {
	        SColor128Bit color;
	        SColor32Bit color32;
	        Module1.Color128BitConstruct(&color, (_D3DCOLORVALUE*)((nint)material + Offset));
	        Module1.Color128BitToColor32Bit(&color, &color32);
	        var bytes = (byte*)&color32;
	        return System.Drawing.Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }

        private unsafe void changeMaterialColorToolStripMenuItem_Click(object sender, EventArgs e) {
	        // The dialog starts from the first selected material: diffuse at +12, emissive at +60.
	        var diffuse = GetMaterialColor(GetSelectedMaterial(0), 12);
	        var emissive = GetMaterialColor(GetSelectedMaterial(0), 60);
	        using var fChangeMaterialColor = new FChangeMaterialColor(diffuse, emissive);
	        fChangeMaterialColor.ShowDialog();
	        // Nothing changes when the dialog reports no collected data.
	        if (!fChangeMaterialColor.GetCollectedData(ref diffuse, ref emissive)) {
		        return;
	        }

	        // Writes the chosen colors into every selected material. Float index 3 is byte offset
	        // 12 and index 15 is offset 60, so these are the same fields read above. Each channel
	        // from 0 to 255 becomes 0 to 1; for example, 128 gives about 0.502. MaterialUpdate
	        // follows the writes to each material.
	        for (ushort i = 0; i < Module1.ModelViewerGetMaterialCount(this.pModelViewer); i++) {
		        var material = (float*)GetSelectedMaterial(i);
		        material[3] = diffuse.R / 255f;
		        material[4] = diffuse.G / 255f;
		        material[5] = diffuse.B / 255f;
		        material[6] = diffuse.A / 255f;
		        material[15] = emissive.R / 255f;
		        material[16] = emissive.G / 255f;
		        material[17] = emissive.B / 255f;
		        material[18] = emissive.A / 255f;
		        Module1.MaterialUpdate((CMaterial*)material);
	        }

	        Module1.ModelViewerRender(this.pModelViewer);
        }

        private unsafe void changeMaterialtextureToolStripMenuItem_Click(object sender, EventArgs e) {
	        using var openFileDialog = new OpenFileDialog();
	        openFileDialog.Filter = FChangeMultiTexturing.TextureFilter;
	        openFileDialog.ShowDialog();
	        if (openFileDialog.FileName == null || openFileDialog.FileName.Length <= 2) {
		        return;
	        }

	        // One file name buffer serves every material and is freed only after the loop.
	        var fileName = Module1.StringToCharArray(openFileDialog.FileName);
	        // Each material loads the texture itself, so each holds its own reference.
	        for (ushort i = 0; i < Module1.ModelViewerGetMaterialCount(this.pModelViewer); i++) {
		        var iTexture = Module1.TextureManagerLoadTexture(Module1.Ultimate3DGetTextureManager((CUltimate3D*)this.pModelViewer), fileName);
		        Module1.MaterialSetTexture(GetSelectedMaterial(i), 0, iTexture, true);
	        }

	        Module1.delete_array(fileName);
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        private unsafe void changemultiTexturingToolStripMenuItem_Click(object sender, EventArgs e) {
	        // The dialog starts from the settings of the first selected material. If the device
	        // allows 4 stages, only entries 0 to 3 of the 8-slot buffers are filled and shown.
	        // After confirmation, every selected material gets all stages in turn: texture,
	        // coordinate set and operation.
	        var caps = Module1.Ultimate3DGetDeviceCaps((CUltimate3D*)this.pModelViewer);
	        // MaxSimultaneousTextures of the device caps; a material has eight stages at most.
	        var nTextureStage = Math.Min(*(uint*)((nint)caps + 152), 8u);
	        var textureFile = new string[nTextureStage];
	        // Fixed at 8 so the buffers fit any stage count left after the cap above.
	        var texCoordSet = stackalloc ushort[8];
	        var textureOperation = stackalloc U3DMV.U3DMV_TEXTURE_OPERATION[8];
	        var first = GetSelectedMaterial(0);
	        for (ushort i = 0; i < nTextureStage; i++) {
		        textureFile[i] = Module1.CharArrayToString(Module1.MaterialGetTextureFile(first, i));
		        texCoordSet[i] = (ushort)Module1.MaterialGetTexCoordSet(first, i);
		        textureOperation[i] = (U3DMV.U3DMV_TEXTURE_OPERATION)Module1.MaterialGetTextureOperation(first, i);
	        }

	        using var fChangeMultiTexturing = new FChangeMultiTexturing(nTextureStage, textureFile, texCoordSet, textureOperation);
	        fChangeMultiTexturing.ShowDialog();
	        // The dialog writes its results back into the same arrays; false leaves every material
	        // untouched.
	        if (!fChangeMultiTexturing.GetCollectedData(textureFile, texCoordSet, textureOperation)) {
		        return;
	        }

	        for (ushort i = 0; i < Module1.ModelViewerGetMaterialCount(this.pModelViewer); i++) {
		        var material = GetSelectedMaterial(i);
		        for (uint stage = 0; stage < nTextureStage; stage++) {
			        // Each stage's name buffer is freed right after the texture load that reads
			        // it.
			        var fileName = Module1.StringToCharArray(textureFile[stage]);
			        var iTexture = Module1.TextureManagerLoadTexture(Module1.Ultimate3DGetTextureManager((CUltimate3D*)this.pModelViewer), fileName);
			        Module1.delete_array(fileName);
			        Module1.MaterialSetTexture(material, stage, iTexture, true);
			        Module1.MaterialSetTexCoordSet(material, stage, texCoordSet[stage]);
			        // The viewer's operation enum is cast directly to the Direct3D texture
			        // operation type.
			        Module1.MaterialSetTextureOperation(material, stage, (_D3DTEXTUREOP)textureOperation[stage]);
		        }
	        }

	        Module1.ModelViewerRender(this.pModelViewer);
        }

        private unsafe void applyShaderEffectfromFileToolStripMenuItem_Click(object sender, EventArgs e) {
	        using var openFileDialog = new OpenFileDialog();
	        openFileDialog.Filter = "Effect files (*.fx)|*.fx|All files|*.*";
	        openFileDialog.ShowDialog();
	        if (openFileDialog.FileName == null || openFileDialog.FileName.Length <= 2) {
		        return;
	        }

	        var fileName = Module1.StringToCharArray(openFileDialog.FileName);
	        // The same effect file is loaded into each selected material.
	        for (ushort i = 0; i < Module1.ModelViewerGetMaterialCount(this.pModelViewer); i++) {
		        Module1.MaterialLoadEffect(GetSelectedMaterial(i), fileName);
	        }

	        Module1.delete_array(fileName);
	        Module1.ModelViewerRender(this.pModelViewer);
        }

        /// <summary>
        /// For each selected material, gathers the pointer at byte offset 180 as its name, its
        /// material index and the file of texture stage 0. The buffers come from stackalloc, so
        /// they last until this method returns, which happens only after the modal dialog has
        /// closed. With a count of 0 the buffers are empty.
        /// </summary>
        private unsafe void selectedMaterialInformationToolStripMenuItem_Click(object sender, EventArgs e) {
	        int nMaterial = Module1.ModelViewerGetMaterialCount(this.pModelViewer);
	        var materialName = stackalloc sbyte*[nMaterial];
	        var iMaterial = stackalloc int[nMaterial];
	        var materialTexture = stackalloc sbyte*[nMaterial];
	        for (ushort i = 0; i < nMaterial; i++) {
		        var material = GetSelectedMaterial(i);
		        materialName[i] = (sbyte*)*(int*)((nint)material + 180);
		        iMaterial[i] = Module1.ModelViewerGetMaterial(this.pModelViewer, i);
		        materialTexture[i] = Module1.MaterialGetTextureFile(material, 0);
	        }

	        using var fMaterialInfo = new FMaterialInfo(nMaterial, materialName, iMaterial, materialTexture);
	        fMaterialInfo.ShowDialog();
        }

        /// <summary>
        /// Shows the file path and counts of the selected object in one message box, joined with
        /// newlines.
        /// </summary>
        private unsafe void modelInfoToolStripMenuItem_Click(object sender, EventArgs e) {
	        var obj = Module1.ModelViewerGetSelectedObject(this.pModelViewer);
	        MessageBox.Show("File: " + Module1.CharArrayToString(Module1.ModelViewerGetFilePath(this.pModelViewer))
		        + "\nMeshes: " + Module1.ObjectGetMeshCount(obj)
		        + "\nVertices: " + Module1.ObjectGetVertexCount(obj)
		        + "\nMaterials: " + Module1.ObjectGetMaterialCount(obj)
		        + "\nFrames: " + Module1.ObjectGetFrameCount(obj)
		        + "\nAnimations: " + Module1.ObjectGetAnimationCount(obj)
		        + "\nRadius: " + Module1.ObjectGetRadius(obj), "Model info");
        }

        private unsafe void SolidButton_Click(object sender, EventArgs e) {
	        // Solid and wire frame rendering are a radio pair like the two tools; the fill mode
	        // render state is 3 for solid and 2 for wire frame.
	        if (!this.SolidButton.Checked) {
		        this.SolidButton.Checked = true;
		        this.WireFrameButton.Checked = false;
		        // The int at +4 of the viewer is read as the CGlobal pointer that receives the
		        // render state.
		        Module1.GlobalSetRenderState((CGlobal*)(*(int*)((nint)this.pModelViewer + 4)), _D3DRENDERSTATETYPE.D3DRS_FILLMODE, 3u);
		        Module1.ModelViewerRender(this.pModelViewer);
	        }
        }

        /// <summary>
        /// Mirror of SolidButton_Click for wire frame rendering.
        /// </summary>
        private unsafe void WireFrameButton_Click(object sender, EventArgs e) {
	        if (!this.WireFrameButton.Checked) {
		        this.WireFrameButton.Checked = true;
		        this.SolidButton.Checked = false;
		        Module1.GlobalSetRenderState((CGlobal*)(*(int*)((nint)this.pModelViewer + 4)), _D3DRENDERSTATETYPE.D3DRS_FILLMODE, 2u);
		        Module1.ModelViewerRender(this.pModelViewer);
	        }
        }

        /// <summary>
        /// When disposing, the components container goes first. The finally then always runs
        /// base.Dispose(true), past the return and even if component disposal throws. Otherwise
        /// only base.Dispose(false) runs.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
	        if (disposing) {
		        try {
			        this.DisposeComponents();
			        return;
		        }
		        finally {
			        base.Dispose(true);
		        }
	        }

	        base.Dispose(false);
        }
    }
}
