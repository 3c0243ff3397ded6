using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;

namespace BriteZa.SpaceMouse.Navigation3D
{
    /// <summary>
    /// Owns every pin made for one marshaled Value. After Dispose, native pointers into that memory
    /// are no longer valid.
    /// </summary>
    class ValueMarshalerData : IDisposable
    {
		#region private fields

		bool disposed;

		#endregion

		#region public properties

		public Value Value {
			get;
			set;
		}

        public List<GCHandle> ObjectHandles
        {
            get;
            set;
        } = new List<GCHandle>();

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);

			// Use SupressFinalize in case a subclass
			// of this type implements a finalizer.
			GC.SuppressFinalize(this);
		}


		protected virtual void Dispose(bool disposing)
		{
			// Only dispose once.
			if (!this.disposed)
			{
				// If the dispose
				// invocation comes from User code then dispose of all resources.

				if (disposing)
				{
                    // remove referenced memory
                    this.Value = null;

                    foreach (var gh in ObjectHandles)
                    {
                        // Handles that were already freed are skipped.
                        if (gh.IsAllocated)
                        {
                            gh.Free();
                        }
                    }
                    ObjectHandles.Clear();
                    // ObjectHandles is null after disposal. The disposed flag stops a second pass.
                    ObjectHandles = null;
                }

				// Indicate that dispose has been run.
				this.disposed = true;
			}
		}

		#endregion

		#endregion
	}
}
