// A short example: an application's camera, model and pivot navigated through navlib.
// navlib here is the stand-in in stubs/navlib, so this program plays the 3D mouse itself.
using BriteZa.SpaceMouse.Navigation3D;

// Application implements IView, IModel and IPivot, so navlib's reads and writes of those
// properties reach its methods.
var application = new Application();
var navigation = new Navigation3D(application);
// Raised only for written properties that no client interface takes, such as events.keyPress.
navigation.PropertyValueChanged += (sender, e) =>
{
    if (e.PropertyName == PropertyNames.EventsKeyPress)
    {
        Console.WriteLine($"key pressed: {(Key)(int)e.Value}");
    }
};

// Open creates the handle that every later Read, Write and Close passes, so it must come first.
navigation.Open("Navigation3D example");
navigation.Write(PropertyNames.Focus, true);
navigation.Write(PropertyNames.Active, true);

// The tree nests command set, category and command; the ids link the images to commands and name
// the active set.
var view = new Category("view", "View");
view.Children.Add(new Command("view.fit", "Fit", "Fit the model into the view"));
view.Children.Add(new Command("view.top", "Top"));
var commands = new CommandSet("default", "Default");
commands.Children.Add(view);
navigation.Write(PropertyNames.CommandsTree, new CommandTree { commands });
navigation.Write(PropertyNames.Images, new List<Image>
{
    new ImageFile("view.fit", "icons/fit.png"),
    new ImageGlyph("view.top", "Segoe MDL2 Assets", "\uE8A5"),
});
navigation.Write(PropertyNames.CommandsActiveSet, "default");

// The device side: the 3D mouse moves the camera 2 to the right and 3 up, then its Fit key is pressed.
Matrix camera = navigation.Read(PropertyNames.ViewAffine);
// Row 3 holds the translation: the camera at (0, 0, 10) moves to (2, 3, 10).
camera.M30 += 2;
camera.M31 += 3;
// Camera changes only if this write comes back through the ViewAffine accessor to SetCameraMatrix.
navigation.Write(PropertyNames.ViewAffine, camera);
// Matrix is a struct, so c is a copy taken after the write.
var c = application.Camera;
Console.WriteLine($"camera matrix: {c.M00} {c.M01} {c.M02} {c.M03} | {c.M10} {c.M11} {c.M12} {c.M13} | {c.M20} {c.M21} {c.M22} {c.M23} | {c.M30} {c.M31} {c.M32} {c.M33}");
// This write reaches the handler above.
navigation.Write(PropertyNames.EventsKeyPress, (int)Key.V3DK_FIT);

// If the first read answers ErrorInsufficientBuffer, Read retries with a buffer of the length
// navlib reports.
Console.Write($"commands.tree:\n{(string)navigation.Read(PropertyNames.CommandsTree)}");

navigation.Close();

/// <summary>
/// The application: a camera looking at a unit cube from 10 away, and a pivot at the cube's centre.
/// </summary>
class Application : IView, IModel, IPivot
{
    /// <summary>
    /// Sixteen values row by row: the identity rotation, with the camera at z = 10.
    /// </summary>
    public Matrix Camera = new Matrix(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 10, 1 });
    /// <summary>
    /// Serves as both camera target and pivot position, so setting either one moves the other.
    /// </summary>
    Point pivot = new Point(0, 0, 0);

    public Matrix GetCameraMatrix() => this.Camera;
    public void SetCameraMatrix(Matrix matrix) => this.Camera = matrix;
    public Box GetViewExtents() => this.GetModelExtents();
    /// <summary>
    /// NotImplementedException here reaches navlib as ErrorNotImplemented;
    /// InvalidOperationException, as in the selection methods, reaches it as ErrorInvalidOperation.
    /// </summary>
    public void SetViewExtents(Box extents) => throw new NotImplementedException();
    public double GetViewFOV() => Math.PI / 4;
    public void SetViewFOV(double fov) => throw new NotImplementedException();
    public Frustum GetViewFrustum() => throw new NotImplementedException();
    public void SetViewFrustum(Frustum frustum) => throw new NotImplementedException();
    public bool IsViewPerspective() => true;
    public Point GetCameraTarget() => this.pivot;
    public void SetCameraTarget(Point target) => this.pivot = target;
    public Plane GetViewConstructionPlane() => new Plane(0, 0, 1, 0);
    public bool IsViewRotatable() => true;
    public void SetPointerPosition(Point position) { }
    public Point GetPointerPosition() => new Point(0, 0, 0);

    public Box GetModelExtents() => new Box(new Point(-0.5, -0.5, -0.5), new Point(0.5, 0.5, 0.5));
    public Box GetSelectionExtents() => this.GetModelExtents();
    public bool IsSelectionEmpty() => true;
    public void SetSelectionTransform(Matrix matrix) => throw new InvalidOperationException("nothing is selected");
    public Matrix GetSelectionTransform() => throw new InvalidOperationException("nothing is selected");

    public Point GetPivotPosition() => this.pivot;
    public void SetPivotPosition(Point position) => this.pivot = position;
    public void SetPivotVisible(bool visible) { }
    public bool IsUserPivot() => false;
}
