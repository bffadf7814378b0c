// Namespaces that some files import and that hold nothing used here.
namespace RASRemotingLib.PSAdminCmdEngine { }
namespace PSAdmin.Common { }
namespace PSAdmin.Helper { }
namespace PSAdmin.Core.Interfaces { }
