/*
 * Drives the main form through the Window helper and checks how its controls react: which groups
 * and pictures are enabled, how wide the form is, what opening a file shows, that the working
 * folder is kept in the current user's registry, and that bad settings block the export with a
 * status message.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace GemExport.Tests
{
    public class WindowTests
    {
        [Fact]
        public void DeadReckoningEnablesTheGridAndItsPicture()
        {
            Window.Run(w =>
            {
                // Each picture is coloured by its index, so the one shown tells the index.
                ImageList images = w.Get<ImageList>("imageList1");
                // 32-bit depth keeps each solid colour, so the red read back is ten times the
                // index.
                images.ColorDepth = ColorDepth.Depth32Bit;
                images.Images.Clear();
                // Seventeen pictures with red 0 to 160 replace the form's own: index 0 for survey
                // 2, 15 after SE, vertical and unidirectional, and 16 for survey 1.
                for (int i = 0; i < 17; i++)
                {
                    Bitmap bitmap = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.FromArgb(10 * i, 0, 0));
                    }
                    images.Images.Add(bitmap);
                }
                PictureBox picture = w.Get<PictureBox>("pictureBox1");
                w.Survey(2);
                Assert.True(w.Get<GroupBox>("groupBox2").Enabled);
                // Pixel (8,8) is the middle of the 16 by 16 picture.
                Assert.Equal(0, ((Bitmap)picture.Image).GetPixel(8, 8).R);
                w.Set("radioSE", true);
                w.Set("radioVertical", true);
                w.Set("radioUnidirectional", true);
                Assert.Equal(150, ((Bitmap)picture.Image).GetPixel(8, 8).R);
                w.Survey(1);
                Assert.False(w.Get<GroupBox>("groupBox2").Enabled);
                Assert.Equal(160, ((Bitmap)picture.Image).GetPixel(8, 8).R);
            });
        }

        [Fact]
        public void InversionAndConductivityWidenAndNarrowTheWindow()
        {
            Window.Run(w =>
            {
                // Turning conductivity on widens the form from 403 to 760 and hides groupBox7;
                // turning it off restores 403.
                w.Set("InversionBox", false);
                Assert.Equal(403, w.Form.Width);
                Assert.False(w.Get<CheckBox>("checkBoxSupressEM").Enabled);
                w.Set("CoductivityBox", true);
                Assert.Equal(760, w.Form.Width);
                Assert.False(w.Get<GroupBox>("groupBox7").Visible);
                w.Set("CoductivityBox", false);
                Assert.Equal(403, w.Form.Width);
            });
        }

        [Fact]
        public void OpenFileShowsTheSizeAndEnablesExport()
        {
            // A 3000-byte file must show as 3KB, enable Process and fill in the file box.
            string path = new Gpx().Raw(new byte[3000]).Save();
            Window.Run(w =>
            {
                w.Open(path);
                Assert.Equal(" size:3KB", w.Get<Label>("labelSize").Text);
                Assert.True(w.Get<Button>("buttonProcess").Enabled);
                Assert.Equal(path, w.Get<TextBox>("TextBoxFile").Text);
            });
        }

        [Fact]
        public void TheFolderIsRememberedAfterARestart()
        {
            string path = new Gpx().Raw(new byte[10]).Save();
            Window.Run(w =>
            {
                w.Open(path);
                // Closing the form and building a new Window shows the folder survives a restart,
                // kept under WorkingDirectory with a trailing separator.
                w.Form.Close();
                using (Window again = new Window())
                {
                    Assert.Equal(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar, again.Form.WorkingDirectory);
                }
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\GemExport"))
                {
                    Assert.Equal(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar, key.GetValue("WorkingDirectory"));
                }
            });
        }

        [Fact]
        public void ABadGridNumberTurnsRedAndStopsTheExport()
        {
            Window.Run(w =>
            {
                w.Survey(2);
                w.Set("InversionBox", false);
                // The letter O in place of a zero makes the text no number.
                w.Type("textLLength", "1O");
                Assert.Equal(Color.Red, w.Get<TextBox>("textLLength").ForeColor);
                // No file is open, so Process is enabled by hand to reach the check that blocks
                // the export.
                w.Get<Button>("buttonProcess").Enabled = true;
                w.Click("buttonProcess");
                Assert.Equal("Invalid Configuration", w.Status);
                w.Type("textLLength", "10.5");
                Assert.NotEqual(Color.Red, w.Get<TextBox>("textLLength").ForeColor);
            });
        }

        [Theory]
        [InlineData("textBoxNumberLayer", "2.5")]
        [InlineData("textBoxInitResistivities", "10.0,10.0")]
        [InlineData("textBoxInitThickness", "0,2.0")]
        [InlineData("textBoxWeightThickness", "1.0,")]
        [InlineData("textBoxCoilSep", "1,66")]
        public void AnInvalidInversionSettingStopsTheExport(string box, string text)
        {
            Window.Run(w =>
            {
                // Only the layer count shows its own error label; each text must still block the
                // export.
                w.Type(box, text);
                Assert.Equal(box == "textBoxNumberLayer", w.Get<Label>("labelNumLayersError").Visible);
                w.Get<Button>("buttonProcess").Enabled = true;
                w.Click("buttonProcess");
                Assert.Equal("Invalid Inversion Configuration", w.Status);
            });
        }

        [Fact]
        public void FilterGeologyNeedsWholeSecondsAboveZero()
        {
            Window.Run(w =>
            {
                w.Set("GeologyBox", true);
                // Zero seconds must be refused by the geology filter.
                w.Type("textBoxGeology", "0");
                w.Get<Button>("buttonProcess").Enabled = true;
                w.Click("buttonProcess");
                Assert.Equal("Invalid Configuration", w.Status);
            });
        }
    }
}
