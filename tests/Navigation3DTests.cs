/*
 * Each test gets its own Navigation3D over a TestClient, opened in the constructor and closed in
 * Dispose. navlib's own properties must read back unchanged. Client properties pass through
 * GetValue and SetValue into the client's interfaces, or into the two events when no interface
 * serves them. Failures are checked by the NavlibErrc that Check takes from the low 16 bits of the
 * accessor result.
 */
using System.Collections.Generic;
using Xunit;

namespace BriteZa.SpaceMouse.Navigation3D.Tests
{
    /// <summary>
    /// Each test plays navlib's device side through the navlib stand-in: Write and Read of a client-side
    /// property go to the application's accessors, as navlib's do when the 3D mouse moves.
    /// </summary>
    public class Navigation3DTests : IDisposable
    {
        readonly TestClient client = new TestClient();
        readonly Navigation3D navigation;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test runs on its own opened handle
        /// and Dispose closes it after the test, whether it passed or failed.
        /// </summary>
        public Navigation3DTests()
        {
            this.navigation = new Navigation3D(this.client);
            this.navigation.Open("Navigation3D tests");
        }

        public void Dispose()
        {
            this.navigation.Close();
        }

        [Fact]
        public void OpensAndCloses()
        {
            // A second Navigation3D has its own handle, so closing it leaves this.navigation open
            // for Dispose, and the read after Close is expected to fail through Check.
            var other = new Navigation3D(this.client);
            other.Open("other");
            other.Write(PropertyNames.Active, true);
            other.Close();

            Assert.Throws<NavlibException>(() => other.Read(PropertyNames.Active));
        }

        [Fact]
        public async Task NavlibPropertiesReadBackSyncAndAsync()
        {
            var matrix = new Matrix(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });

            // Active and CommandsActiveSet are in navlibProperties and get no accessor, so these
            // writes never reach GetValue or SetValue.
            this.navigation.Write(PropertyNames.Active, true);
            this.navigation.Write("settings.speed", 42);
            await this.navigation.WriteAsync("settings.view", matrix);
            // The non-ASCII label takes more UTF-8 bytes than characters; if navlib answers
            // ErrorInsufficientBuffer, Read retries with a buffer of the length navlib reported.
            await this.navigation.WriteAsync(PropertyNames.CommandsActiveSet, "Ansicht – Größe ✓");

            Assert.True(this.navigation.Read(PropertyNames.Active));
            Assert.Equal(42, (int)await this.navigation.ReadAsync("settings.speed"));
            Assert.Equal(matrix, (Matrix)this.navigation.Read("settings.view"));
            Assert.Equal("Ansicht – Größe ✓", (string)this.navigation.Read(PropertyNames.CommandsActiveSet));
            Assert.Equal("Ansicht – Größe ✓", (string)await this.navigation.ReadAsync(PropertyNames.CommandsActiveSet));
        }

        [Fact]
        public void NavlibReadsAndWritesTheClientsProperties()
        {
            // GetClientValue answers each read; ViewFocusDistance, ModelUnitsToMeters and
            // ModelFloorPlane are served only because TestClient implements IView1 and IModel1.
            Assert.Equal(this.client.GetCoordinateSystem(), (Matrix)this.navigation.Read(PropertyNames.CoordinateSystem));
            Assert.Equal(this.client.Camera, (Matrix)this.navigation.Read(PropertyNames.ViewAffine));
            Assert.Equal(9.5, (double)this.navigation.Read(PropertyNames.ViewFocusDistance));
            Assert.True(this.navigation.Read(PropertyNames.SelectionEmpty));
            Assert.Equal(0.001, (double)this.navigation.Read(PropertyNames.ModelUnitsToMeters));
            Assert.Equal(new Plane(0, 1, 0, 0), (Plane)this.navigation.Read(PropertyNames.ModelFloorPlane));
            Assert.Equal(this.client.Pivot, (Point)this.navigation.Read(PropertyNames.PivotPosition));
            Assert.Equal(this.client.LookAt, (Point)this.navigation.Read(PropertyNames.HitLookat));

            // Differs from the initial Camera only in the first two entries of its last row, so
            // the assert below proves the write replaced the field.
            var moved = new Matrix(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 2, 3, 10, 1 });
            this.navigation.Write(PropertyNames.ViewAffine, moved);
            this.navigation.Write(PropertyNames.PivotPosition, new Point(4, 5, 6));
            this.navigation.Write(PropertyNames.HitLookfrom, new Point(7, 8, 9));

            Assert.Equal(moved, this.client.Camera);
            Assert.Equal(new Point(4, 5, 6), this.client.Pivot);
            Assert.Equal(new Point(7, 8, 9), this.client.LookFrom);
        }

        [Fact]
        public void PropertiesNoInterfaceServesRaiseTheEvents()
        {
            var changed = new List<NavLibEventArgs>();
            this.navigation.PropertyValueChanged += (sender, e) => changed.Add(e);
            // The handler answers only FrameTime; for any other property it leaves Value null and
            // GetValue still answers ErrorNotImplemented.
            this.navigation.GetPropertyValueEvent += (sender, e) => e.Value = e.PropertyName == PropertyNames.FrameTime ? 12.5 : null;

            // Neither property is in SetClientValue's switch, so SetValue raises
            // PropertyValueChanged once per write, in write order, which the indexes below rely
            // on.
            this.navigation.Write(PropertyNames.EventsKeyPress, (int)Key.V3DK_FIT);
            this.navigation.Write(PropertyNames.CommandsActiveCommand, "view.fit");

            Assert.Equal(PropertyNames.EventsKeyPress, changed[0].PropertyName);
            Assert.Equal(Key.V3DK_FIT, (Key)(int)changed[0].Value);
            Assert.Equal(PropertyNames.CommandsActiveCommand, changed[1].PropertyName);
            Assert.Equal("view.fit", (string)changed[1].Value);
            Assert.Equal(12.5, (double)this.navigation.Read(PropertyNames.FrameTime));
        }

        [Fact]
        public void CommandTreeReadsBackAsItsOutline()
        {
            var set = new CommandSet("default", "Default");
            var category = new Category("view", "View");
            category.Children.Add(new Command("view.fit", "Fit", "Fits the model into the view"));
            category.Children.Add(new Command("view.top", "Top"));
            set.Children.Add(category);

            this.navigation.Write(PropertyNames.CommandsTree, new CommandTree { set });

            // The outline indents two spaces per level and shows only id and label, so the
            // description of view.fit does not appear.
            Assert.Equal(
                "set default \"Default\"\n" +
                "  category view \"View\"\n" +
                "    command view.fit \"Fit\"\n" +
                "    command view.top \"Top\"\n",
                (string)this.navigation.Read(PropertyNames.CommandsTree));
        }

        [Fact]
        public void ImagesReadBackAsTheirOutline()
        {
            this.navigation.Write(PropertyNames.Images, new List<Image>
            {
                new ImageFile("view.fit", "icons/fit.png", 1),
                new ImageResource("view.top", "app.dll", "TOP", "PNG", 2),
                new ImageData("view.iso", new byte[] { 0x89, 0x50, 0x4E, 0x47 }),
                new ImageGlyph("view.front", "Segoe MDL2 Assets", "\uE8A5"),
            });

            // Each kind gives the file path with its index, the resource file then type/name with
            // its index, the data's byte count with the default index 0, or the glyphs as code
            // points.
            Assert.Equal(
                "view.fit file icons/fit.png#1\n" +
                "view.top resource app.dll PNG/TOP#2\n" +
                "view.iso data 4 bytes#0\n" +
                "view.front glyph Segoe MDL2 Assets U+E8A5\n",
                (string)this.navigation.Read(PropertyNames.Images));
        }

        [Fact]
        public void FailuresCarryNavlibsErrorCode()
        {
            NavlibErrc ErrorOf(string property) => Assert.Throws<NavlibException>(() => this.navigation.Read(property)).ErrorCode;

            // DevicePresent is in navlibProperties, so it has no accessor and the expected error
            // is PropertyNotFound.
            Assert.Equal(NavlibErrc.PropertyNotFound, ErrorOf(PropertyNames.DevicePresent));
            // No interface or handler serves Motion, so GetValue answers ErrorNotImplemented;
            // GetViewFrustum throws NotImplementedException, which Answer maps to the same result.
            Assert.Equal(NavlibErrc.FunctionNotSupported, ErrorOf(PropertyNames.Motion));
            Assert.Equal(NavlibErrc.FunctionNotSupported, ErrorOf(PropertyNames.ViewFrustum));

            // GetLookAt now throws InvalidOperationException, which Answer turns into
            // ErrorInvalidOperation instead of letting it cross into native code.
            this.client.NothingHit = true;
            Assert.Equal(NavlibErrc.InvalidOperation, ErrorOf(PropertyNames.HitLookat));
        }
    }
}
