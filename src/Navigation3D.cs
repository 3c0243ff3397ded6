using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// Opens navlib and joins the application's object to it: navlib reads and writes the properties of
    /// the object's IView (or IView1), IModel (or IModel1), IPivot, ISpace3D and IHit, and raises the
    /// events for the properties that none of them serves.
    /// </summary>
    public class Navigation3D : INavlibProperty
    {
        #region private fields

        /// <summary>
        /// navlib's own properties: they get no accessor, and the application reads and writes them.
        /// </summary>
        static readonly string[] navlibProperties =
        {
            PropertyNames.Active, PropertyNames.Focus, PropertyNames.DevicePresent, PropertyNames.CommandsTree,
            PropertyNames.CommandsActiveSet, PropertyNames.Images, PropertyNames.Settings,
        };

        readonly object client;

        // navlib keeps the pointers to these delegates: they live as long as this object.
        readonly GetPropertyValue getPropertyValue;
        readonly SetPropertyValue setPropertyValue;

        ulong handle;

        #endregion

        #region constructor

        /// <summary>
        /// Creates the navigation of the application's object
        /// </summary>
        /// <param name="client">The object that implements any of IView, IModel, IPivot, ISpace3D and IHit</param>
        public Navigation3D(object client)
        {
            this.client = client;
            this.getPropertyValue = this.GetValue;
            this.setPropertyValue = this.SetValue;
        }

        #endregion

        #region events

        /// <summary>
        /// Raised when navlib reads a property that the client's interfaces do not serve: a handler sets the Value.
        /// </summary>
        public event GetPropertyValueEventHandler GetPropertyValueEvent;

        /// <summary>
        /// Raised when navlib writes a property that the client's interfaces do not serve.
        /// </summary>
        public event PropertyValueChangedEventHandler PropertyValueChanged;

        #endregion

        #region public methods

        /// <summary>
        /// Opens navlib for the application, with an accessor for each of the application's properties
        /// </summary>
        /// <param name="profileName">The name of the application's profile</param>
        public void Open(string profileName)
        {
            Accessor[] accessors = typeof(PropertyNames).GetFields()
                .Select(field => (string)field.GetRawConstantValue())
                .Except(navlibProperties)
                .Select(name => new Accessor { Name = name, FnGet = this.getPropertyValue, FnSet = this.setPropertyValue })
                .ToArray();
            var options = new CreateOptions { Size = (uint)Marshal.SizeOf(typeof(CreateOptions)), Options = Options.None };

            Check(NativeMethods.NlCreate(out this.handle, profileName, accessors, (UIntPtr)accessors.Length, ref options));
        }

        /// <summary>
        /// Closes navlib
        /// </summary>
        public void Close()
        {
            Check(NativeMethods.NlClose(this.handle));
        }

        /// <summary>
        /// Read a value
        /// </summary>
        public Value Read(string propertyName)
        {
            var value = new Value();
            var result = NativeMethods.NlReadValue(this.handle, propertyName, value);
            if (result == AccessorResult.ErrorInsufficientBuffer)
            {
                // navlib answered the length of the string: read it again into a buffer of that length.
                value = new Value(new byte[value.Variant.Array.Count.ToUInt32()]);
                result = NativeMethods.NlReadValue(this.handle, propertyName, value);
            }

            Check(result);
            return value;
        }

        /// <summary>
        /// Writes a value
        /// </summary>
        public void Write(string propertyName, Value value)
        {
            Check(NativeMethods.NlWriteValue(this.handle, propertyName, value));
        }

        /// <summary>
        /// Read a value
        /// </summary>
        public Task<Value> ReadAsync(string propertyName)
        {
            return Task.Run(() => this.Read(propertyName));
        }

        /// <summary>
        /// Writes a value
        /// </summary>
        public Task WriteAsync(string propertyName, Value value)
        {
            return Task.Run(() => this.Write(propertyName, value));
        }

        #endregion

        #region private methods

        static void Check(AccessorResult result)
        {
            if (result != AccessorResult.NoError)
            {
                throw new NavlibException((NavlibErrc)((uint)result & 0xFFFF));
            }
        }

        /// <summary>
        /// Answers a client's exception with navlib's error: none crosses back into native code.
        /// </summary>
        static AccessorResult Answer(Func<AccessorResult> access)
        {
            try
            {
                return access();
            }
            catch (NotImplementedException)
            {
                return AccessorResult.ErrorNotImplemented;
            }
            catch (Exception)
            {
                return AccessorResult.ErrorInvalidOperation;
            }
        }

        AccessorResult GetValue(ulong param, string property, Variant variant)
        {
            return Answer(() =>
            {
                Value value = this.GetClientValue(property);
                if (value == null)
                {
                    var e = new NavLibEventArgs(property, null);
                    this.GetPropertyValueEvent?.Invoke(this, e);
                    value = e.Value;
                }

                if (value == null)
                {
                    return AccessorResult.ErrorNotImplemented;
                }

                value.Variant.CopyTo(variant);
                return AccessorResult.NoError;
            });
        }

        AccessorResult SetValue(ulong param, string property, Value value)
        {
            return Answer(() =>
            {
                if (!this.SetClientValue(property, value))
                {
                    this.PropertyValueChanged?.Invoke(this, new NavLibEventArgs(property, value));
                }

                return AccessorResult.NoError;
            });
        }

        /// <summary>
        /// The value of a property that the client's interfaces serve, or null
        /// </summary>
        Value GetClientValue(string property)
        {
            switch (property)
            {
                case PropertyNames.CoordinateSystem when this.client is ISpace3D space: return space.GetCoordinateSystem();
                case PropertyNames.ViewsFront when this.client is ISpace3D space: return space.GetFrontView();
                case PropertyNames.ViewAffine when this.client is IView view: return view.GetCameraMatrix();
                case PropertyNames.ViewExtents when this.client is IView view: return view.GetViewExtents();
                case PropertyNames.ViewFOV when this.client is IView view: return view.GetViewFOV();
                case PropertyNames.ViewFrustum when this.client is IView view: return view.GetViewFrustum();
                case PropertyNames.ViewTarget when this.client is IView view: return view.GetCameraTarget();
                case PropertyNames.PointerPosition when this.client is IView view: return view.GetPointerPosition();
                case PropertyNames.ViewPerspective when this.client is IView view: return view.IsViewPerspective();
                case PropertyNames.ViewRotatable when this.client is IView view: return view.IsViewRotatable();
                case PropertyNames.ViewConstructionPlane when this.client is IView view: return view.GetViewConstructionPlane();
                case PropertyNames.ViewFocusDistance when this.client is IView1 view: return view.GetViewFocusDistance();
                case PropertyNames.ModelExtents when this.client is IModel model: return model.GetModelExtents();
                case PropertyNames.SelectionExtents when this.client is IModel model: return model.GetSelectionExtents();
                case PropertyNames.SelectionEmpty when this.client is IModel model: return model.IsSelectionEmpty();
                case PropertyNames.SelectionAffine when this.client is IModel model: return model.GetSelectionTransform();
                case PropertyNames.ModelUnitsToMeters when this.client is IModel1 model: return model.GetUnitsToMeters();
                case PropertyNames.ModelFloorPlane when this.client is IModel1 model: return model.GetFloorPlane();
                case PropertyNames.PivotPosition when this.client is IPivot pivot: return pivot.GetPivotPosition();
                case PropertyNames.PivotUser when this.client is IPivot pivot: return pivot.IsUserPivot();
                case PropertyNames.HitLookat when this.client is IHit hit: return hit.GetLookAt();
                default: return null;
            }
        }

        /// <summary>
        /// Sets a property that the client's interfaces serve: false if none does
        /// </summary>
        bool SetClientValue(string property, Value value)
        {
            switch (property)
            {
                case PropertyNames.ViewAffine when this.client is IView view: view.SetCameraMatrix(value); return true;
                case PropertyNames.ViewExtents when this.client is IView view: view.SetViewExtents(value.Box); return true;
                case PropertyNames.ViewFOV when this.client is IView view: view.SetViewFOV(value); return true;
                case PropertyNames.ViewFrustum when this.client is IView view: view.SetViewFrustum(value); return true;
                case PropertyNames.ViewTarget when this.client is IView view: view.SetCameraTarget(value); return true;
                case PropertyNames.PointerPosition when this.client is IView view: view.SetPointerPosition(value); return true;
                case PropertyNames.SelectionAffine when this.client is IModel model: model.SetSelectionTransform(value); return true;
                case PropertyNames.PivotPosition when this.client is IPivot pivot: pivot.SetPivotPosition(value); return true;
                case PropertyNames.PivotVisible when this.client is IPivot pivot: pivot.SetPivotVisible(value); return true;
                case PropertyNames.HitLookfrom when this.client is IHit hit: hit.SetLookFrom(value); return true;
                case PropertyNames.HitDirection when this.client is IHit hit: hit.SetLookDirection(value); return true;
                case PropertyNames.HitAperture when this.client is IHit hit: hit.SetLookAperture(value); return true;
                case PropertyNames.HitSelectionOnly when this.client is IHit hit: hit.SetSelectionOnly(value); return true;
                default: return false;
            }
        }

        #endregion
    }
}
