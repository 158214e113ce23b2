/*
 * Declares an empty class with no fields or methods, reachable only inside its own assembly.
 */
using System.Security.Permissions;
using System.Windows;
using System.Windows.Threading;


namespace SurfaceSelfTester {
	class DispatcherObject {

	}
}
