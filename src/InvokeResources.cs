/*
 * Runs reads and writes of Windows Forms controls, list views, image lists and timers on the
 * thread that owns a control, so worker threads can drive the UI. Every public method asks a
 * control whether InvokeRequired. If so, it wraps its private worker in a matching private
 * delegate and passes the arguments as an object array to Invoke, which blocks the caller until
 * the owning thread has run the worker; otherwise it calls the worker directly. Getters unbox or
 * cast the object that Invoke returns. Methods that remove or clear items force a garbage
 * collection, and three picture box setters dispose the image they replace, so they take ownership
 * of images passed in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using System.Security.Cryptography;
using Facebook;
using System.Collections.Generic;

namespace TVWallpaper {
	public class InvokeResources {

		#region Control Text
		/// <summary>
		/// Each region pairs a delegate type ending in D with a worker ending in M of the same
		/// signature. Invoke needs a Delegate, and the object array passed with it must list the
		/// worker's arguments in order and with matching types, or the call fails at run time
		/// rather than at compile time.
		/// </summary>
		private delegate void ChangeControlTextD(Control control, string text);
		private static void ChangeControlTextM(Control control, string text) { control.Text = text; }

		/// <summary>
		/// Because Invoke waits for the UI thread, a call from a thread that the UI thread is
		/// itself blocked on never returns.
		/// </summary>
		public static void ChangeControlText(Control control, string text) {
			// InvokeRequired is true when the calling thread is not the one that created the
			// control's window handle. An exception thrown by the worker on the UI thread comes
			// back out of Invoke to this caller.
			if (control.InvokeRequired) { control.Invoke(new ChangeControlTextD(ChangeControlTextM), new object[] { control, text }); }
			else { ChangeControlTextM(control, text); }
		}
		#endregion

		#region Control Back Color
		private delegate void ChangeControlBackColorD(Control control, Color color);
		private static void ChangeControlBackColorM(Control control, Color color) { control.BackColor = color; }

		public static void ChangeControlBackColor(Control control, Color color) {
			if (control.InvokeRequired) { control.Invoke(new ChangeControlBackColorD(ChangeControlBackColorM), new object[] { control, color }); }
			else { ChangeControlBackColorM(control, color); }
		}
		#endregion

		#region Control Fore Color
		private delegate void ChangeControlForeColorD(Control control, Color color);
		private static void ChangeControlForeColorM(Control control, Color color) { control.ForeColor = color; }

		public static void ChangeControlForeColor(Control control, Color color) {
			if (control.InvokeRequired) { control.Invoke(new ChangeControlForeColorD(ChangeControlForeColorM), new object[] { control, color }); }
			else { ChangeControlForeColorM(control, color); }
		}
		#endregion

		#region Add Control

		private delegate void AddControlToControlD(Control parent, Control child);
		private static void AddControlToControlM(Control parent, Control child) { parent.Controls.Add(child); }

		/// <summary>
		/// The parent decides the thread. Adding a child that already sits in another parent's
		/// collection moves it out of that one.
		/// </summary>
		public static void AddControlToControl(Control parent, Control child) {
			if (parent.InvokeRequired) { parent.Invoke(new AddControlToControlD(AddControlToControlM), new object[] { parent, child }); }
			else { AddControlToControlM(parent, child); }
		}
		#endregion

		#region Remove Control from Control By Index
		private delegate void RemoveControlFromControlByIndexD(Control parent, int childIndex);
		private static void RemoveControlFromControlByIndexM(Control parent, int childIndex)
		{
			// RemoveAt only detaches the child and does not dispose it, so the caller still owns
			// it and may add it elsewhere. An index outside 0 to Count - 1 throws, and through
			// Invoke that exception reaches the caller.
			parent.Controls.RemoveAt(childIndex);
			GC.Collect();
		}
		public static void RemoveControlFromControlByIndex(Control parent, int childIndex)
		{
			// A collection is forced here as well as in the worker, so a cross-thread call
			// collects once on the UI thread and once on the calling thread.
			if (parent.InvokeRequired) { parent.Invoke(new RemoveControlFromControlByIndexD(RemoveControlFromControlByIndexM), new object[] { parent, childIndex }); }
			else { RemoveControlFromControlByIndexM(parent, childIndex); }
            GC.Collect();
		}
		#endregion

		#region Change Control Back Image
		private delegate void ChangeControlBackImageD(Control control, Image image);
		private static void ChangeControlBackImageM(Control control, Image image) { control.BackgroundImage = image; }

		/// <summary>
		/// Unlike the picture box setters, the previous background image is not disposed, so the
		/// caller keeps ownership of both images.
		/// </summary>
		public static void ChangeControlBackImage(Control control, Image image) {
			if (control.InvokeRequired) { control.Invoke(new ChangeControlBackImageD(ChangeControlBackImageM), new object[] { control, image }); }
			else { ChangeControlBackImageM(control, image); }
		}
		#endregion

		#region Change Dock Style
		private delegate void ChangeControlDockStyleD(Control control, DockStyle style);
		private static void ChangeControlDockStyleM(Control control, DockStyle style) { control.Dock = style; }

		public static void ChangeControlDockStyle(Control control, DockStyle style) {
			if (control.InvokeRequired) { control.Invoke(new ChangeControlDockStyleD(ChangeControlDockStyleM), new object[] { control, style }); }
			else{ ChangeControlDockStyleM(control, style); }
		}
		#endregion

		#region Change Control Enabled State
		private delegate void ChangeControlEnabledStateD(Control control, bool flag);
		private static void ChangeControlEnabledStateM(Control control, bool flag){ control.Enabled = flag; }

        /// <summary>
        /// Disabling a container also disables the controls inside it.
        /// </summary>
        public static void ChangeControlEnabledState(Control control, bool flag){
			if (control.InvokeRequired) { control.Invoke(new ChangeControlEnabledStateD(ChangeControlEnabledStateM), new object[] { control, flag }); }
			else { ChangeControlEnabledStateM(control, flag); }
		}
		#endregion

		#region Get Control Handle
		private delegate IntPtr GetControlHandleD(Control control);
		/// <summary>
		/// Reading Handle creates the window handle if it doesn't exist yet, which ties the control
		/// to the thread that reads it; routing the read to the owning thread keeps that thread the
		/// owner.
		/// </summary>
		private static IntPtr GetControlHandleM(Control control){ return control.Handle; }

		public static IntPtr GetControlHandle(Control control) {
			// Invoke returns the worker's result boxed as object, so the IntPtr is unboxed here;
			// the other getters cast their results the same way.
			if (control.InvokeRequired) { return (IntPtr)control.Invoke(new GetControlHandleD(GetControlHandleM), new object[] { control }); }
			else { return GetControlHandleM(control); }
		}
		#endregion

		#region Set Control Height
		private delegate void SetControlHeightD(Control control, int value);
		private static void SetControlHeightM(Control control, int value) { control.Height = value; }

		public static void SetControlHeight(Control control, int value) {
			if (control.InvokeRequired) { control.Invoke(new SetControlHeightD(SetControlHeightM), new object[] { control, value }); }
			else { SetControlHeightM(control, value); }
		}
		#endregion

		#region Hide Control Delegate
		private delegate void HideControlD(Control control);
		private static void HideControlM(Control control){ control.Hide(); }

		public static void HideControl(Control control){
			if (control.InvokeRequired) { control.Invoke(new HideControlD(HideControlM), new object[] { control }); }
			else { HideControlM(control); }
		}
		#endregion

		#region Invalidate Control Delegate
		private delegate void InvalidateControlD(Control control);
		/// <summary>
		/// Invalidate only marks the control for repainting later, while RefreshControl repaints it
		/// and its children at once.
		/// </summary>
		private static void InvalidateControlM(Control control){ control.Invalidate(); }

		public static void InvalidateControl(Control control){
			if (control.InvokeRequired) { control.Invoke(new InvalidateControlD(InvalidateControlM), new object[] { control }); }
			else { InvalidateControlM(control); }
		}
		#endregion

		#region Control Location
		private delegate void SetControlLocationD(Control control, Point point);
		private static void SetControlLocationM(Control control, Point point) { control.Location = point; }

		public static void SetControlLocation(Control control, Point point) {
			if (control.InvokeRequired) { control.Invoke(new SetControlLocationD(SetControlLocationM), new object[] { control, point }); }
			else { SetControlLocationM(control, point); }
		}
		#endregion

		#region Control Padding
		private delegate void SetControlPaddingD(Control control, int left, int right, int top, int bottom);
		/// <summary>
		/// Padding's constructor takes left, top, right, bottom, while this signature takes left,
		/// right, top, bottom, so the two middle arguments swap places: SetControlPadding(c, 1, 2,
		/// 3, 4) gives Left 1, Top 3, Right 2, Bottom 4.
		/// </summary>
		private static void SetControlPaddingM(Control control, int left, int right, int top, int bottom){ control.Padding = new Padding(left, top, right, bottom); }

		public static void SetControlPadding(Control control, int left, int right, int top, int bottom){
			if (control.InvokeRequired) { control.Invoke(new SetControlPaddingD(SetControlPaddingM), new object[] { control, left, right, top, bottom }); }
			else { SetControlPaddingM(control, left, right, top, bottom); }
		}
		#endregion

		#region Get Control Parent
		private delegate Control GetControlParentD(Control control);
		private static Control GetControlParentM(Control control){ return control.Parent; }

		public static Control GetControlParent(Control control){
			// The parent comes back as a reference, or null when the control has no parent; using
			// it from a worker thread needs these helpers again.
			if (control.InvokeRequired) { return (Control)control.Invoke(new GetControlParentD(GetControlParentM), new object[] { control }); }
			else { return GetControlParentM(control); }
		}
		#endregion

		#region Refresh Control
		private delegate void RefreshControlD(Control control);
		/// <summary>
		/// Refresh repaints synchronously, so a worker calling through Invoke waits for the paint
		/// to finish.
		/// </summary>
		private static void RefreshControlM(Control control){ control.Refresh(); }

		public static void RefreshControl(Control control){
			if (control.InvokeRequired) { control.Invoke(new RefreshControlD(RefreshControlM), new object[] { control }); }
			else { RefreshControlM(control); }
		}
		#endregion

		#region Show Control
		private delegate void ShowControlD(Control control);
		private static void ShowControlM(Control control) { control.Show(); }

		public static void ShowControl(Control control){
			if (control.InvokeRequired) { control.Invoke(new ShowControlD(ShowControlM), new object[] { control }); }
			else { ShowControlM(control); }
		}
		#endregion

		#region Control Size
		private delegate void SetControlSizeD(Control control, Size size);
		private static void SetControlSizeM(Control control, Size size) { control.Size = size; }

		public static void SetControlSize(Control control, Size size) {
			if (control.InvokeRequired) { control.Invoke(new SetControlSizeD(SetControlSizeM), new object[] { control, size }); }
			else { SetControlSizeM(control, size); }
		}
		#endregion

		#region Control Width
		private delegate void SetControlWidthD(Control control, int width);
		private static void SetControlWidthM(Control control, int width) { control.Width = width; }

		public static void SetControlWidth(Control control, int width) {
			if (control.InvokeRequired) { control.Invoke(new SetControlWidthD(SetControlWidthM), new object[] { control, width }); }
			else { SetControlWidthM(control, width); }
		}
		#endregion

		#region Remove ALL Controls
		private delegate void ClearControlsInControlD(Control parent);
		private static void ClearControlsInControlM(Control parent)
		{
			// from the end: each Dispose takes its control out of the collection
			for (int x = parent.Controls.Count - 1; x >= 0; x--)
			{
				// Disposing a control also disposes its own child controls, so none of the removed
				// controls can be shown again.
				parent.Controls[x].Dispose();
			}

			// Empties whatever the loop left in the collection before the forced collection runs.
			parent.Controls.Clear();
			GC.Collect();
		}
		public static void ClearControlsInControl(Control parent)
		{
			if (parent.InvokeRequired) { parent.Invoke(new ClearControlsInControlD(ClearControlsInControlM), new object[] { parent }); }
			else{ ClearControlsInControlM(parent); }
			GC.Collect();
		}
		#endregion

		#region Remove Control
		private delegate void RemoveControlFromControlD(Control parent, Control child);
		private static void RemoveControlFromControlM(Control parent, Control child)
		{
			// The child is disposed before it leaves the parent, so after this call it can't be
			// shown or added again. Passing a child here hands it over for good, unlike the
			// by-index removal, which keeps it alive.
			child.Dispose();
			parent.Controls.Remove(child);
			GC.Collect();
		}
		public static void RemoveControlFromControl(Control parent, Control child)
		{
			if (parent.InvokeRequired) { parent.Invoke(new RemoveControlFromControlD(RemoveControlFromControlM), new object[] { parent, child }); }
			else { RemoveControlFromControlM(parent, child); }
			GC.Collect();
		}
		#endregion

		#region Set Picturebox Error Image
		private delegate void SetPictureBoxErrorImageD(PictureBox pictureBox, Image image);
		/// <summary>
		/// Replaces the image shown when loading fails. For example, the first call on a new box
		/// finds the shared default image, disposes nothing and stores the given one; a second call
		/// finds that stored image, which differs from the default, and disposes it. The caller
		/// thereby hands ownership of each new image to the picture box.
		/// </summary>
		private static void SetPictureBoxErrorImageM(PictureBox pictureBox, Image image)
		{
			// a picture box starts with the thread's shared default image, which isn't ours to dispose
			using (PictureBox fresh = new PictureBox())
			if (pictureBox.ErrorImage != null && pictureBox.ErrorImage != fresh.ErrorImage)
			{
				Image img = pictureBox.ErrorImage;

				// The box stops pointing at the old image before it is disposed, so it never holds
				// a disposed image.
				pictureBox.ErrorImage = null;

				img.Dispose();
			}

			pictureBox.ErrorImage = image;
		}
		public static void SetPictureBoxErrorImage(PictureBox pictureBox, Image image)
		{
			if (pictureBox.InvokeRequired) { pictureBox.Invoke(new SetPictureBoxErrorImageD(SetPictureBoxErrorImageM), new object[] { pictureBox, image }); }
			else { SetPictureBoxErrorImageM(pictureBox, image); }
		}
		#endregion

		#region Set Picturebox Image
		private delegate void SetPictureBoxImageD(PictureBox pictureBox, Image image);
		/// <summary>
		/// Any current image is disposed, including one assigned elsewhere or loaded through
		/// ImageLocation. An image must therefore not be shared between boxes or used again after
		/// it has been replaced here; passing null clears the box.
		/// </summary>
		private static void SetPictureBoxImageM(PictureBox pictureBox, Image image)
		{
			if (pictureBox.Image != null)
			{
				Image img = pictureBox.Image;

				pictureBox.Image = null;

				img.Dispose();
			}

			pictureBox.Image = image;
		}
		public static void SetPictureBoxImage(PictureBox pictureBox, Image image)
		{
			if (pictureBox.InvokeRequired) { pictureBox.Invoke(new SetPictureBoxImageD(SetPictureBoxImageM), new object[] { pictureBox, image }); }
			else { SetPictureBoxImageM(pictureBox, image); }
		}
		#endregion

		#region Set Picturebox Image Location
		private delegate void SetPictureBoxImageLocationD(PictureBox pictureBox, string path);
		/// <summary>
		/// Only the path is set; the image the box holds is not disposed here, unlike in
		/// SetPictureBoxImage.
		/// </summary>
		private static void SetPictureBoxImageLocationM(PictureBox pictureBox, string path) { pictureBox.ImageLocation = path; }

		public static void SetPictureBoxImageLocation(PictureBox pictureBox, string path) {
			if (pictureBox.InvokeRequired) { pictureBox.Invoke(new SetPictureBoxImageLocationD(SetPictureBoxImageLocationM), new object[] { pictureBox, path }); }
			else { SetPictureBoxImageLocationM(pictureBox, path); }
		}
		#endregion

		#region Set Picturebox Initial Image
		private delegate void SetPictureBoxInitialImageD(PictureBox pictureBox, Image image);
		/// <summary>
		/// The same steps as the error image setter, applied to the image shown while loading: the
		/// shared default is kept, and anything else is disposed before the new image is stored.
		/// </summary>
		private static void SetPictureBoxInitialImageM(PictureBox pictureBox, Image image)
		{
			// a picture box starts with the thread's shared default image, which isn't ours to dispose
			using (PictureBox fresh = new PictureBox())
			if (pictureBox.InitialImage != null && pictureBox.InitialImage != fresh.InitialImage)
			{
				Image img = pictureBox.InitialImage;

				pictureBox.InitialImage = null;

				img.Dispose();
			}

			pictureBox.InitialImage = image;
		}

		public static void SetPictureBoxInitialImage(PictureBox pictureBox, Image image)
		{
			if (pictureBox.InvokeRequired) { pictureBox.Invoke(new SetPictureBoxInitialImageD(SetPictureBoxInitialImageM), new object[] { pictureBox, image }); }
			else { SetPictureBoxInitialImageM(pictureBox, image); }
		}
		#endregion

		#region Set Picturebox Size Mode
		private delegate void SetPictureBoxSizeModeD(PictureBox pictureBox, PictureBoxSizeMode sizeMode);
		private static void SetPictureBoxSizeModeM(PictureBox pictureBox, PictureBoxSizeMode sizeMode) { pictureBox.SizeMode = sizeMode; }

		public static void SetPictureBoxSizeMode(PictureBox pictureBox, PictureBoxSizeMode sizeMode){
			if (pictureBox.InvokeRequired) { pictureBox.Invoke(new SetPictureBoxSizeModeD(SetPictureBoxSizeModeM), new object[] { pictureBox, sizeMode }); }
			else { SetPictureBoxSizeModeM(pictureBox, sizeMode); }
		}
		#endregion

		#region ListView AutoArrange
		private delegate void AutoArrangeListViewD(ListView listView, bool flag);
		private static void AutoArrangeListViewM(ListView listView, bool flag) { listView.AutoArrange = flag; }

		public static void AutoArrangeListView(ListView listView, bool flag){
			if (listView.InvokeRequired) { listView.Invoke(new AutoArrangeListViewD(AutoArrangeListViewM), new object[] { listView, flag }); }
			else { AutoArrangeListViewM(listView, flag); }
		}
		#endregion

		#region Clear ListView
		private delegate void ClearListViewItemsD(ListView listView);
		/// <summary>
		/// Only the items go; images in an ImageList attached to the list view stay until
		/// ClearImageList is called.
		/// </summary>
		private static void ClearListViewItemsM(ListView listView)
		{
			listView.Items.Clear();
			GC.Collect();
		}
		public static void ClearListViewItems(ListView listView)
		{
			if (listView.InvokeRequired) { listView.Invoke(new ClearListViewItemsD(ClearListViewItemsM), new object[] { listView }); }
			else { ClearListViewItemsM(listView); }
			GC.Collect();
		}
		#endregion

		#region Get ListView Item By Index
		private delegate ListViewItem GetListViewItemByIndexD(ListView listView, int index);
		private static ListViewItem GetListViewItemByIndexM(ListView listView, int index) { return listView.Items[index]; }

		/// <summary>
		/// The returned item is the live object in the list, and reading or changing it from a
		/// worker thread is not marshaled by this call. An index outside the item range throws.
		/// </summary>
		public static ListViewItem GetListViewItemByIndex(ListView listView, int index) {
			if (listView.InvokeRequired) { return (ListViewItem)listView.Invoke(new GetListViewItemByIndexD(GetListViewItemByIndexM), new object[] { listView, index }); }
			else { return GetListViewItemByIndexM(listView, index); }
		}
		#endregion

		#region Control Cursor
		private delegate void SetControlCursorD(Control control, Cursor cursor);
		private static void SetControlCursorM(Control control, Cursor cursor) { control.Cursor = cursor; }

		public static void SetControlCursor(Control control, Cursor cursor) {
			if (control.InvokeRequired) { control.Invoke(new SetControlCursorD(SetControlCursorM), new object[] { control, cursor }); }
			else { SetControlCursorM(control, cursor); }
		}
		#endregion

		#region Add ListView Item
		private delegate void AddListViewItemD(ListView listView, ListViewItem listViewItem);
		private static void AddListViewItemM(ListView listView, ListViewItem listViewItem) { listView.Items.Add(listViewItem); }

		public static void AddListViewItem(ListView listView, ListViewItem listViewItem) {
			if (listView.InvokeRequired) { listView.Invoke(new AddListViewItemD(AddListViewItemM), new object[] { listView, listViewItem }); }
			else { AddListViewItemM(listView, listViewItem); }
		}
		#endregion

		#region Remove ListView Item By Index
		private delegate void RemoveListViewItemByIndexD(ListView listView, int index);
		/// <summary>
		/// Items after the removed index move down by one, so removals by index in a loop must run
		/// from the highest index down. For example, removing 1 and then 2 from five items takes
		/// out the original items 1 and 3.
		/// </summary>
		private static void RemoveListViewItemByIndexM(ListView listView, int index) { listView.Items.RemoveAt(index); GC.Collect(); }
		public static void RemoveListViewItemByIndex(ListView listView, int index)
		{
			if (listView.InvokeRequired) { listView.Invoke(new RemoveListViewItemByIndexD(RemoveListViewItemByIndexM), new object[] { listView, index }); }
			else{ RemoveListViewItemByIndexM(listView, index); }
			GC.Collect();
		}
		#endregion

		#region Add ListView Image to ImageList
		private delegate void AddImageToImageListD(ImageList imageList, Image image);
		private static void AddImageToImageListM(ImageList imageList, Image image) { imageList.Images.Add(image); }

		/// <summary>
		/// An ImageList is not a control and has no thread check of its own, so the list view that
		/// shows its images supplies the thread. The worker's argument array therefore leaves the
		/// list view out.
		/// </summary>
		public static void AddImageToImageList(ListView listView, ImageList imageList, Image image) {
			if (listView.InvokeRequired) { listView.Invoke(new AddImageToImageListD(AddImageToImageListM), new object[] { imageList, image }); }
			else { AddImageToImageListM(imageList, image); }
		}
		#endregion

		#region Set ListView Image in ImageList
		private delegate void SetImageInImageListD(ImageList imageList, int index, Image image);
		/// <summary>
		/// The index must already exist in the image list; this assigns to that slot and never adds
		/// one.
		/// </summary>
		private static void SetImageInImageListM(ImageList imageList, int index, Image image) { imageList.Images[index] = image; }

		public static void SetImageInImageList(ListView listView, ImageList imageList, int index, Image image) {
			if (listView.InvokeRequired) { listView.Invoke(new SetImageInImageListD(SetImageInImageListM), new object[] { imageList, index, image }); }
			else { SetImageInImageListM(imageList, index, image); }
		}
		#endregion

		#region Clear ImageList
		private delegate void ClearImageListD(ImageList imageList);
		private static void ClearImageListM(ImageList imageList) {
			imageList.Images.Clear();
			GC.Collect();
		}

		/// <summary>
		/// As with adding images, the list view only chooses the thread. Items that still carry
		/// image indexes into this list have nothing to show until images are added again.
		/// </summary>
		public static void ClearImageList(ListView listView, ImageList imageList) {
			if (listView.InvokeRequired) { listView.Invoke(new ClearImageListD(ClearImageListM), new object[] { imageList }); }
			else { ClearImageListM(imageList); }
			GC.Collect();
		}
		#endregion

		#region Set ListView Subitem Text
		private delegate void SetListViewSubItemTextD(ListView listview, int itemIndex, int subitemIndex, string text);
		/// <summary>
		/// Sub-item 0 is the item's own text, so subitemIndex 0 renames the item and 1 sets the
		/// first extra column. Both indexes must exist, or the worker throws on the UI thread and
		/// the exception returns through Invoke.
		/// </summary>
		private static void SetListViewSubItemTextM(ListView listview, int itemIndex, int subitemIndex, string text) { listview.Items[itemIndex].SubItems[subitemIndex].Text = text; }

		public static void SetListViewSubItemText(ListView listview, int itemIndex, int subitemIndex, string text) {
			if (listview.InvokeRequired) { listview.Invoke(new SetListViewSubItemTextD(SetListViewSubItemTextM), new object[] { listview, itemIndex, subitemIndex, text }); }
			else { SetListViewSubItemTextM(listview, itemIndex, subitemIndex, text); }
		}
		#endregion

		#region Start/Stop Timer Cross Thread
		private delegate void StartTimerD(Timer timer);
		private delegate void StopTimerD(Timer timer);
		private static void StartTimerM(Timer timer) { timer.Start(); }
		private static void StopTimerM(Timer timer) { timer.Stop(); }

		/// <summary>
		/// The timer is a Windows Forms timer, which raises Tick through the message loop of the
		/// thread that starts it. Starting it on the control's thread keeps its handler on the UI
		/// thread; the control only chooses that thread.
		/// </summary>
		public static void StartTimer(Control control, Timer timer) {
			if (control.InvokeRequired) { control.Invoke(new StartTimerD(StartTimerM), new object[] { timer }); }
			else{ StartTimerM(timer); }
		}
		public static void StopTimer(Control control, Timer timer) {
			if (control.InvokeRequired) { control.Invoke(new StopTimerD(StopTimerM), new object[] { timer }); }
			else { StopTimerM(timer); }
		}
		#endregion

		#region Set Control Bounds
		private delegate void SetControlBoundsD(Control control, int x, int y, int width, int height);
		/// <summary>
		/// SetBounds moves and resizes in one call, so the control never sits with a new position
		/// and an old size in between.
		/// </summary>
		private static void SetControlBoundsM(Control control, int x, int y, int width, int height) { control.SetBounds(x, y, width, height); }

		public static void SetControlBounds(Control control, int x, int y, int width, int height) {
			if (control.InvokeRequired) { control.Invoke(new SetControlBoundsD(SetControlBoundsM), new object[] { control, x, y, width, height }); }
			else { SetControlBoundsM(control, x, y, width, height); }
		}
		#endregion

		#region Add Item to ComboBox
		private delegate void AddComboBoxItemD(ComboBox comboBox, string text);
		private static void AddComboBoxItemM(ComboBox comboBox, string text) { comboBox.Items.Add(text); }

		/// <summary>
		/// The text is added as is and duplicates are kept; when the combo box is sorted, it
		/// chooses the position itself.
		/// </summary>
		public static void AddComboBoxItem(ComboBox comboBox, string text) {
			if (comboBox.InvokeRequired) { comboBox.Invoke(new AddComboBoxItemD(AddComboBoxItemM), new object[] { comboBox, text }); }
			else { AddComboBoxItemM(comboBox, text); }
		}
		#endregion

		#region Close Form
		private delegate void CloseFormD(Form form);
		#endregion
	}
}
