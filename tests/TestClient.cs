/*
 * Implements all five client interfaces, including IView1 and IModel1, so every case of
 * GetClientValue and SetClientValue has a target. Getters return public fields or fixed numbers
 * the tests compare against. Setters store into those fields or drop the value. Two getters throw
 * on purpose to exercise Answer's error mapping.
 */
namespace BriteZa.SpaceMouse.Navigation3D.Tests
{
    /// <summary>
    /// An application's object with a view, a model, a pivot, a coordinate system and hit testing.
    /// </summary>
    class TestClient : IView1, IModel1, IPivot, ISpace3D, IHit
    {
        /// <summary>
        /// An identity rotation with 10 at index 14; GetFrontView returns this same field, so a
        /// ViewAffine write also changes the front view.
        /// </summary>
        public Matrix Camera = new Matrix(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 10, 1 });
        public Matrix Selection;
        public Box Extents = new Box(new Point(-1, -1, -1), new Point(1, 1, 1));
        public Point Pivot = new Point(0, 0, 1);
        /// <summary>
        /// Only LookAt has an initializer; Target, Pointer and LookFrom start as default Point
        /// values.
        /// </summary>
        public Point Target, Pointer, LookFrom, LookAt = new Point(0, 0, 0.5);
        public bool NothingHit;

        public Matrix GetCameraMatrix() => this.Camera;
        public void SetCameraMatrix(Matrix matrix) => this.Camera = matrix;
        public Box GetViewExtents() => this.Extents;
        public void SetViewExtents(Box extents) => this.Extents = extents;
        public double GetViewFOV() => 0.8;
        /// <summary>
        /// Empty setters accept navlib's write and drop the value.
        /// </summary>
        public void SetViewFOV(double fov) { }
        /// <summary>
        /// NotImplementedException becomes ErrorNotImplemented in Answer, which the tests read back
        /// as FunctionNotSupported.
        /// </summary>
        public Frustum GetViewFrustum() => throw new NotImplementedException("a field-of-view camera");
        public void SetViewFrustum(Frustum frustum) { }
        public bool IsViewPerspective() => true;
        public Point GetCameraTarget() => this.Target;
        public void SetCameraTarget(Point target) => this.Target = target;
        public Plane GetViewConstructionPlane() => new Plane(0, 0, 1, 0);
        public bool IsViewRotatable() => true;
        public void SetPointerPosition(Point position) => this.Pointer = position;
        public Point GetPointerPosition() => this.Pointer;
        public double GetViewFocusDistance() => 9.5;

        public Box GetModelExtents() => this.Extents;
        public Box GetSelectionExtents() => this.Extents;
        public bool IsSelectionEmpty() => true;
        public void SetSelectionTransform(Matrix matrix) => this.Selection = matrix;
        public Matrix GetSelectionTransform() => this.Selection;
        public double GetUnitsToMeters() => 0.001;
        public Plane GetFloorPlane() => new Plane(0, 1, 0, 0);

        public Point GetPivotPosition() => this.Pivot;
        public void SetPivotPosition(Point position) => this.Pivot = position;
        public void SetPivotVisible(bool visible) { }
        public bool IsUserPivot() => false;

        public Matrix GetCoordinateSystem() => new Matrix(new double[] { 1, 0, 0, 0, 0, 0, -1, 0, 0, 1, 0, 0, 0, 0, 0, 1 });
        public Matrix GetFrontView() => this.Camera;

        /// <summary>
        /// Setting NothingHit makes the hit test throw, which Answer answers with
        /// ErrorInvalidOperation.
        /// </summary>
        public Point GetLookAt() => this.NothingHit ? throw new InvalidOperationException("nothing hit") : this.LookAt;
        public void SetLookFrom(Point eye) => this.LookFrom = eye;
        public void SetLookDirection(Vector direction) { }
        public void SetLookAperture(double aperture) { }
        public void SetSelectionOnly(bool onlySelection) { }
    }
}
