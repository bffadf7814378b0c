/*
 * Maps object and published-item type codes to new instances made with each class's parameterless
 * constructor, for example RASObjects.Admin to RASAdmin. Codes with no case return null, so
 * callers must check the result before using it.
 */
using RASAdminEngine.Core.OutputModels;

namespace PSAdmin
{
    public class RASObjFactory
    {
        /// <summary>
        /// The VDIPool and RDSSchedule cases name the RASAdminEngine.Core.OutputModels types
        /// explicitly. Any code without a case falls through to null.
        /// </summary>
        public static RASBaseObj GetNewObject(RASObjects objTableID)
        {
            switch (objTableID)
            {
                case RASObjects.RDS:
                    return new RDS();
                
                case RASObjects.GW:
                    return new GW();

                case RASObjects.RDSGroup:
                    return new RDSGroup();

                case RASObjects.Site:
                    return new Site();

                case RASObjects.PA:
                    return new PA();

                case RASObjects.VDIHost:
                    return new VDIHost();

                case RASObjects.Admin:
                    return new RASAdmin();

                case RASObjects.VDITemplate:
                    return new VDITemplate();

                case RASObjects.Notification:
                    return new RASNotification();

                case RASObjects.NotificationScript:
                    return new RASNotificationScript();

                case RASObjects.Certificate:
                    return new Certificate();

                case RASObjects.VDIPool:
                    return new RASAdminEngine.Core.OutputModels.VDIPool();

                case RASObjects.RDSSchedule:
                    return new RASAdminEngine.Core.OutputModels.RDSSchedItem();

                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Only the seven published-item codes listed here are recognized, and anything else
        /// returns null. PubRDSApp and PubVDIApp set their own Type in their constructors.
        /// </summary>
        public static PubItem GetNewPubObject(RASPubObjects objType)
        {
            switch (objType)
            {
                case RASPubObjects.Folder:
                    return new PubFolder();
                case RASPubObjects.PCApp:
                    return new PubPCApp();
                case RASPubObjects.PCDesktop:
                    return new PubPCDesktop();
                case RASPubObjects.RDSApp:
                    return new PubRDSApp();
                case RASPubObjects.RDSDesktop:
                    return new PubRDSDesktop();
                case RASPubObjects.VDIApp:
                    return new PubVDIApp();
                case RASPubObjects.VDIDesktop:
                    return new PubVDIDesktop();
                default:
                    break;
            }
            return null;
        }
    }
}
