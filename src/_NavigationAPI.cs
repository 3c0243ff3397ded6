using System;
using System.Linq;
using System.Security;

namespace BriteZa.SpaceMouse.Navigation3D
{
    #region enum

    /// <summary>
    /// NavlibErrc
    /// </summary>
    public enum NavlibErrc
    {
        /// <summary>
        /// Already Connected
        /// </summary>
        AlreadyConnected = 0x71,

        /// <summary>
        /// IO Error
        /// </summary>
        IoError = 0x05,

        /// <summary>
        /// Not Supported
        /// </summary>
        FunctionNotSupported = 0x28,

        /// <summary>
        /// Invalid Argument
        /// </summary>
        InvalidArgument = 0x16,

        /// <summary>
        /// No Data Available
        /// </summary>
        NoDataAvailable = 0x78,

        /// <summary>
        /// Not Enough Memory
        /// </summary>
        NotEnoughMemory = 0x0C,

        /// <summary>
        /// Insufficient Buffer
        /// </summary>
        InsufficientBuffer = 0x77,

        /// <summary>
        /// Invalid Operation
        /// </summary>
        InvalidOperation = 0x01,

        /// <summary>
        /// Permission Denied
        /// </summary>
        PermissionDenied = 0x0D,

        /// <summary>
        /// Property Not Found
        /// </summary>
        PropertyNotFound = 0x0201,

        /// <summary>
        /// Invalid Function
        /// </summary>
        InvalidFunction = 0x0202,
    }

    /// <summary>
    /// Bits combine. For example, NonQueuedMessages | ColumnVectors = 3, and all three options
    /// together = 1073741827.
    /// </summary>
    [Flags]
    enum Options
    {
        /// <summary>
        /// Zero means no option is set. HasFlag(None) is always true, so test other flags directly.
        /// </summary>
        None = 0,
        /// <summary>
        /// 1 = NonQueuedMessages
        /// </summary>
        NonQueuedMessages = 1 << 0,

        /// <summary>
        /// 2 = Use ColumnVectors in 3D Space
        /// </summary>
        ColumnVectors = 1 << 1,

        /// <summary>
        /// 1073741824 = FilterCommands
        /// </summary>
        FilterCommands = 1 << 30
    }
    #endregion

    #region internal enum

    /// <summary>
    /// Declared as uint because error values such as 0x80040028 exceed the int range. Each error is
    /// 0x80040000 plus the matching NavlibErrc code, for example 0x80040000 + 0x28
    /// (FunctionNotSupported).
    /// </summary>
    enum AccessorResult : uint
    {
        /// <summary>
        /// The GetPropertyValue callback returns this value on success.
        /// </summary>
        NoError = 0, /* == SI_OK Everything is fine */
        /// <summary>
        /// Low byte 0x28 matches NavlibErrc.FunctionNotSupported.
        /// </summary>
        ErrorNotImplemented = 0x80040028, /* == SI_ERR_NOT_IMPLEMENTED The requested info is NOT_IMPLEMENTED. */
        /// <summary>
        /// Low byte 0x01 matches NavlibErrc.InvalidOperation.
        /// </summary>
        ErrorInvalidOperation = 0x80040001, /* == SI_ERR_INVALID_OPERATION The command was called the NavLib in an invalid situation  */
        /// <summary>
        /// Low byte 0x16 matches NavlibErrc.InvalidArgument.
        /// </summary>
        ErrorInvalidData = 0x80040016, /* == SI_ERR_INVALID_DATA An invalid value or invalid data format has been chosen. */
        /// <summary>
        /// Low byte 0x77 matches NavlibErrc.InsufficientBuffer.
        /// </summary>
        ErrorInsufficientBuffer = 0x80040077, /* == SI_ERR_INSUFFICIENT_BUFFER An insufficent buffer does not indicate an error, it provides information of the EXACT buffer size that must be filled. */
        /// <summary>
        /// Low byte 0x78 matches NavlibErrc.NoDataAvailable.
        /// </summary>
        ErrorNoDataAvailable = 0x80040078, /* == SI_ERR_NO_DATA_AVAILABLE The requested data is not available in this Moment, for example calling togethter an Acceleration Event Handler during no movement arrives.
                                                                                              Positiv Errors: Everythings is completed, but a result hint for the client call is given! */
    }
    #endregion

    #region delegate
    /// <summary>
    /// Represents the method that is called by the GetPropertyValueEvent delegate Event
    /// </summary>
    /// <param name="sender"> Gets the Event sender as Object</param>
    /// <param name="e"> Gets the NavLibEventArgs</param>  
    public delegate void GetPropertyValueEventHandler(object sender, NavLibEventArgs e);

    /// <summary>
    /// Represents the method that is called by the PropertyValueChanged delegate Event
    /// </summary>
    /// <param name="sender"> Gets the Event sender as Object</param>
    /// <param name="e"> Gets the NavLibEventArgs</param>  
    public delegate void PropertyValueChangedEventHandler(object sender, NavLibEventArgs e);

    #endregion

    #region interface
    /// <summary>
    /// Represent a Model Object
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Gets the extents of the model
        /// </summary>
        Box GetModelExtents();

        /// <summary>
        /// Gets the extents of the selection
        /// </summary>
        Box GetSelectionExtents();

        /// <summary>
        /// Gets if the selection is empty
        /// </summary>
        bool IsSelectionEmpty();

        /// <summary>
        /// Sets the transforms the selected parts are trasformed about.
        /// </summary>
        void SetSelectionTransform(Matrix matrix);

        /// <summary>
        /// Gets the selection transform.
        /// </summary>
        Matrix GetSelectionTransform();
    }

    /// <summary>
    /// Represent a Pivot
    /// </summary>
    public interface IPivot
    {
        /// <summary>
        /// Gets the pivot position.
        /// </summary>
        Point GetPivotPosition();

        /// <summary>
        /// Sets the pivot position.
        /// </summary>
        void SetPivotPosition(Point position);

        /// <summary>
        /// Sets the pivot visibile. 
        /// The application is expected to honor this, and hide its pivot representation, if it has one.
        /// </summary>
        void SetPivotVisible(bool visible);

        /// <summary>
        /// Gets whether the pivot is user-controlled and not application-controlled.
        /// The application is expected to honor this, and not automatically change the pivot. The pivot is implicitly controlled by the user.
        /// </summary>
        bool IsUserPivot();
    }

    /// <summary>
    /// Represent a coordinate system
    /// </summary>
    public interface ISpace3D
    {
        /// <summary>
        /// Gets world coordinate system in the order:
        /// Transition X, Transition Y, Transition Z, Vector X.X,. Vector X.Y, Vector X.Z, Vector Y.X,. Vector Y.Z, Vector Y.Z, Vector Z.X,. Vector Z.Y, Vector Z.Z
        /// </summary>
        Matrix GetCoordinateSystem();

        /// <summary>
        /// retrieve world coordinate system with the y axis inverted (useful in Left-Hand coordinate systems)
        /// Transition X, Transition Y, Transition Z, Vector X.X,. Vector X.Y, Vector X.Z, Vector Y.X,. Vector Y.Z, Vector Y.Z, Vector Z.X,. Vector Z.Y, Vector Z.Z
        /// </summary>
        Matrix GetFrontView();
    }

    /// <summary>
    /// Represent a View
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Gets the camera matrix.
        /// </summary>
        Matrix GetCameraMatrix();

        /// <summary>
        /// Sets the camera matrix.
        /// </summary>
        void SetCameraMatrix(Matrix matrix);

        /// <summary>
        /// Gets the viewable view extents.
        /// </summary>
        Box GetViewExtents();

        /// <summary>
        /// Sets the viewable view extents.
        /// </summary>
        void SetViewExtents(Box extents);

        /// <summary>
        /// Gets the horizontal field of view for perspective cameras
        /// </summary>
        double GetViewFOV();

        /// <summary>
        /// SetViewFOV the horizontal field of view for perspective cameras
        /// </summary>
        void SetViewFOV(double fov);


        /// <summary>
        /// Gets view clipping planes, only available if aperture type is not CAMERA_FOV
        /// </summary>
        Frustum GetViewFrustum();

        /// <summary>
        /// Sets view clipping planes
        /// </summary>
        void SetViewFrustum(Frustum frustum);

        /// <summary>
        /// Gets is the view in perspective or orthographic mode
        /// </summary>
        bool IsViewPerspective();

        /// <summary>
        /// Gets the look at point in world coordinates
        /// </summary>
        Point GetCameraTarget();

        /// <summary>
        /// Sets the look at point in world coordinates
        /// </summary>
        void SetCameraTarget(Point target);

        /// <summary>
        /// Gets view preferred construction plane
        /// </summary>
        Plane GetViewConstructionPlane();

        /// <summary>
        /// Gets if view rotatable, not view constrainted
        /// </summary>
        bool IsViewRotatable();

        /// <summary>
        /// Sets the pointer position in normalized device coordinates. The x and y are in the range of -1 and 1, where x is positive to the left, and y is positive to the top.
        /// </summary>
        void SetPointerPosition(Point position);

        /// <summary>
        /// Gets the pointer position in normalized device coordinates, whithin the range of -1 to 1.
        /// </summary>
        Point GetPointerPosition();
    }

    /// <summary>
    /// Navlib Hit class
    /// </summary>
    public interface IHit
    {
        /// <summary>
        /// Gets the geometry position of the point the view is facing : AKA, IntersectionPoint of the Light direction with 3rd object
        /// </summary>
        Point GetLookAt();

        /// <summary>
        /// Sets the HitLook from Position
        /// </summary>
        void SetLookFrom(Point eye);

        /// <summary>
        /// Sets the HitLook Normalized vector 
        /// </summary>
        void SetLookDirection(Vector direction);

        /// <summary>
        /// Sets the HitLook value
        /// </summary>
        void SetLookAperture(double aperture);

        /// <summary>
        /// Sets the HitLook hitSelectionOnly value
        /// </summary>
        void SetSelectionOnly(bool onlySelection);
    }

    /// <summary>
    /// Scene extended IModel features for units
    /// </summary>
    public interface IModel1 : IModel
    {
        /// <summary>
        /// Gets a model scalar for units supported (1.0/MetersPerUnit)
        /// </summary>
        double GetUnitsToMeters();

        /// <summary>
        /// Gets scene floor plane (e.g. ground plane for walk navigation).
        /// </summary>
        Plane GetFloorPlane();
    }

    /// <summary>
    /// Scene extended IView features for space mouse IView Api 3dxlib-16.0.21-15246-PI Version mappings
    /// </summary>
    public interface IView1 : IView
    {
        /// <summary>
        /// Gets the result of lookFrom - lookat distance
        /// </summary>
        double GetViewFocusDistance();
    }

    /// <summary>
    /// Navlib CommandProperty Handle class
    /// </summary>
    public interface INavlibProperty
    {
        /// <summary>
        /// Read a value
        /// </summary>
        Value Read(string propertyName);

        /// <summary>
        /// Writes a value
        /// </summary>
        void Write(string propertyName, Value value);

        /// <summary>
        /// Read a value
        /// </summary>
        System.Threading.Tasks.Task<Value> ReadAsync(string propertyName);

        /// <summary>
        /// Writes a value
        /// </summary>
        System.Threading.Tasks.Task WriteAsync(string propertyName, Value value);
    }
    #endregion

    /// <summary>
    /// Navigation 3D Properties
    /// </summary>
    public static class PropertyNames
    {
        /// <summary>
        /// Property active
        /// </summary>
        public const string Active = "active";

        /// <summary>
        /// 1 if the app window has focus. Application must update. Present only on connectors.
        /// </summary>
        public const string Focus = "focus";

        /// <summary>
        /// 1 if 3D device is in motion
        /// </summary>
        public const string Motion = "motion";

        /// <summary>
        /// Transition X, Transition Y, Transition Z, Vector X.X,. Vector X.Y, Vector X.Z, Vector Y.X,. Vector Y.Z, Vector Y.Z, Vector Z.X,. Vector Z.Y, Vector Z.Z
        /// </summary>
        public const string CoordinateSystem = "coordinateSystem";

        /// <summary>
        /// read-only 1 if in a transaction
        /// </summary>
        public const string Transaction = "transaction";

        /// <summary>
        /// read-only for notifications
        /// </summary>
        public const string FrameTime = "frame.time";

        /// <summary>
        /// Hardware read only
        /// </summary>
        public const string FrameTimingSource = "frame.timingSource";

        /// <summary>
        /// read-only 1 if 3D device is connected
        /// </summary>
        public const string DevicePresent = "device.present";

        /// <summary>
        /// read-only
        /// </summary>
        public const string CommandsTree = "commands.tree";

        /// <summary>
        /// read-only
        /// </summary>
        public const string CommandsActiveCommand = "commands.activeCommand";

        /// <summary>
        /// read-only
        /// </summary>
        public const string CommandsActiveSet = "commands.activeSet";
       
        /// <summary>
        /// read-only
        /// </summary>
        public const string Images = "images";

        /// <summary>
        /// Camera view transform from 3D Space to view local space in global order: TransitionX, TransitionY, TransitionZ, VectorX.X, VectorX.Y, VectorX.Z, VectorY.X, VectorY.Y, VectorY.Z, VectorZ.X,VectorZ.Y, VectorZ.Z (swapped rows with TriggleVertices and VertexArray with ColumnVertices option ON)
        /// </summary>
        public const string ViewAffine = "view.affine";

        /// <summary>
        /// Values of reach 3D device construction plane.
        /// </summary>
        public const string ViewConstructionPlane = "view.constructionPlane";

        /// <summary>
        /// read-write view clipping extents
        /// </summary>
        public const string ViewExtents = "view.extents";

        /// <summary>
        /// view focus distance
        /// </summary>
        public const string ViewFocusDistance = "view.focusDistance";

        /// <summary>
        /// view horizontal field of view, only available if aperture type is CAMERA_FOV
        /// </summary>
        public const string ViewFOV = "view.fov";

        /// <summary>
        /// view clipping frustum, only available if aperture type is not CAMERA_FOV
        /// </summary>
        public const string ViewFrustum = "view.frustum";

        /// <summary>
        /// read-only 1 if the camera has a perspective projection, 0 otherwise
        /// </summary>
        public const string ViewPerspective = "view.perspective";

        /// <summary>
        /// read-write the camera centre of vision (usually the pivot point from a hit test)
        /// </summary>
        public const string ViewTarget = "view.target";

        /// <summary>
        /// view rotatable 1 if view is rotatable in world 3D space without contraint of any kind
        /// </summary>
        public const string ViewRotatable = "view.rotatable";

        /// <summary>
        /// Read-only
        /// </summary>
        public const string ViewsFront = "views.front";

        /// <summary>
        /// retrieve pivot position (without the need of a model hit)
        /// </summary>
        public const string PivotPosition = "pivot.position";

        /// <summary>
        /// retrieve if the pivot is controlled by user (0:user, 1:application)
        /// </summary>
        public const string PivotUser = "pivot.user";

        /// <summary>
        /// Scene retrieve if the pivot is visible (0:visible,1:hidden)
        /// </summary>
        public const string PivotVisible = "pivot.visible";

        /// <summary>
        /// Hit look from
        /// </summary>
        public const string HitLookfrom = "hit.lookfrom";

        /// <summary>
        /// Hit look direction
        /// </summary>
        public const string HitDirection = "hit.direction";

        /// <summary>
        /// Hit aperture
        /// </summary>
        public const string HitAperture = "hit.aperture";

        /// <summary>
        /// Read-only the hit of the scene "globalHit"
        /// </summary>
        public const string HitLookat = "hit.lookat";

        /// <summary>
        /// Hit only selection
        /// </summary>
        public const string HitSelectionOnly = "hit.selectionOnly";

        /// <summary>
        /// ZIP bounding definition
        /// </summary>
        public const string SelectionAffine = "selection.affine";

        /// <summary>
        /// read-only 1 if selection empty, 0 otherwise
        /// </summary>
        public const string SelectionEmpty = "selection.empty";

        /// <summary>
        /// ZIP bounding definition
        /// </summary>
        public const string SelectionExtents = "selection.extents";

        /// <summary>
        /// read-only ZIP bounding definition
        /// </summary>
        public const string ModelExtents = "model.extents";

        /// <summary>
        /// read-only scene floor plane definition
        /// </summary>
        public const string ModelFloorPlane = "model.floorPlane";

        /// <summary>
        /// read-only scale of model units to meters
        /// </summary>
        public const string ModelUnitsToMeters = "model.unitsToMeters";

        /// <summary>
        /// set position of pointer in normalised device coordinates (-1 to 1, +ve being left and up)
        /// </summary>
        public const string PointerPosition = "pointer.position";

        /// <summary>
        /// read-write notify of 3D Mouse key press/release
        /// </summary>
        public const string EventsKeyPress = "events.keyPress";

        /// <summary>
        /// read-write notify of 3D Mouse key press/release
        /// </summary>
        public const string EventsKeyRelease = "events.keyRelease";

        /// <summary>
        /// payload for any settings changed - see Settings API
        /// </summary>
        public const string Settings = "settings";

        /// <summary>
        /// payload for any settings changed - see Settings API
        /// </summary>
        public const string SettingsChanged = "settings.changed";
    }
}
