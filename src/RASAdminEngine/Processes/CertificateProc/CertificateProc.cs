/*
 * Certificate commands. Each model declares its PowerShell parameters and sets, and each process's
 * Run works on Certificate list objects through helpers it gets from Use. New builds a self-signed
 * certificate and stores its PEM and private key in the new list object, which is then added under
 * the given name. Set, Remove and export find one certificate through CertificateProcModel.Find,
 * by Id or by Name depending on the parameter set, while Get can also list every certificate. Set
 * writes back only the parameters that were bound.
 */
using System;
using System.Management.Automation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.OutputModels;

namespace RASAdminEngine.Processes.CertificateProc
{
    /// <summary>
    /// Every parameter belongs to the GenerateSelfSigned set, which is therefore the only set
    /// ResolveParameterSet can return. Name and CommonName must both be given, and Description
    /// defaults to an empty string.
    /// </summary>
    public class NewCertificateProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the certificate.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "GenerateSelfSigned")]
        [ValidateNotNullOrEmpty]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The common name (the host name) the certificate is issued to.</para>
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "GenerateSelfSigned")]
        [ValidateNotNullOrEmpty]
        public string CommonName { get; set; }

        /// <summary>
        /// <para type="description">A description of the certificate.</para>
        /// </summary>
        [Parameter(ParameterSetName = "GenerateSelfSigned")]
        public string Description { get; set; } = "";
    }

    /// <summary>
    /// One certificate, by name or by ID.
    /// </summary>
    public class CertificateProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the certificate.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Name")]
        [ValidateNotNullOrEmpty]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The ID of the certificate.</para>
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }

        /// <summary>
        /// The Id set looks the certificate up by Id; any other set, here Name, looks it up by
        /// Name.
        /// </summary>
        internal Certificate Find(GenericCmdletHelper helper)
        {
            return (Certificate)(GetParameterSetName() == "Id" ? helper.GetListObjByID(RASObjects.Certificate, Id, false)
                : helper.GetListObjByName(RASObjects.Certificate, 0, Name, false));
        }
    }

    /// <summary>
    /// Name is optional in the Name set, so a call with no parameters resolves to Name, and
    /// GetCertificateProc then returns every certificate.
    /// </summary>
    public class GetCertificateProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the certificate (all when not given).</para>
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The ID of the certificate.</para>
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Id", ValueFromPipelineByPropertyName = true)]
        public uint Id { get; set; }
    }

    /// <summary>
    /// Description and Enabled have no set name, so they belong to both the Name and the Id sets
    /// inherited from CertificateProcModel.
    /// </summary>
    public class SetCertificateProcModel : CertificateProcModel
    {
        /// <summary>
        /// <para type="description">A description of the certificate.</para>
        /// </summary>
        [Parameter]
        public string Description { get; set; }

        /// <summary>
        /// <para type="description">Whether the certificate is enabled.</para>
        /// </summary>
        [Parameter]
        public bool Enabled { get; set; }
    }

    public class RemoveCertificateProcModel : CertificateProcModel { }

    public class InvokeExportCertificateProcModel : CertificateProcModel { }

    /// <summary>
    /// Generates a self-signed certificate (RSA 2048, SHA-256, valid for a year) and stores it with its key.
    /// </summary>
    public class NewCertificateProc : BaseProcess<NewCertificateProcModel>
    {
        public NewCertificateProc(Context context) : base(context)
        {
        }

        protected override object Run(NewCertificateProcModel model)
        {
            // The subject holds only a common name, taken from CommonName.
            var name = new X500DistinguishedNameBuilder();
            name.AddCommonName(model.CommonName);
            // The callback receives the new list object and fills it. The RSA key and the
            // certificate are disposed when the using blocks end, after their PEM text has been
            // copied out.
            var helper = Use(new NewListObjHelper(o =>
            {
                var cert = (Certificate)o;
                using (RSA rsa = RSA.Create(2048))
                using (X509Certificate2 x509 = new CertificateRequest(name.Build(), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                    .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
                {
                    cert.CertificatePem = x509.ExportCertificatePem();
                    cert.PrivateKeyPem = rsa.ExportPkcs8PrivateKeyPem();
                }
                // A Description bound as null is stored as an empty string.
                cert.Description = model.Description ?? "";
                return cert;
            }));
            return helper.AddListObj(RASObjects.Certificate, 0, model.Name);
        }
    }

    public class GetCertificateProc : BaseProcess<GetCertificateProcModel>
    {
        public GetCertificateProc(Context context) : base(context)
        {
        }

        protected override object Run(GetCertificateProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            // The Id set is checked first. Otherwise a non-empty Name gets one certificate, and a
            // missing or empty Name lists them all.
            if (model.GetParameterSetName() == "Id")
            {
                return helper.GetListObjByID(RASObjects.Certificate, model.Id, false);
            }
            if (!string.IsNullOrEmpty(model.Name))
            {
                return helper.GetListObjByName(RASObjects.Certificate, 0, model.Name, false);
            }
            return helper.GetListOfListObj(RASObjects.Certificate, 0);
        }
    }

    public class SetCertificateProc : BaseProcess<SetCertificateProcModel>
    {
        public SetCertificateProc(Context context) : base(context)
        {
        }

        protected override object Run(SetCertificateProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            Certificate cert = model.Find(helper);
            // Only bound parameters are copied, so every other field keeps its stored value. This
            // matters for Enabled, whose unbound value is false and would otherwise disable the
            // certificate.
            if (model.GetBoundParameters().Contains("Description")) cert.Description = model.Description ?? "";
            if (model.GetBoundParameters().Contains("Enabled")) cert.Enabled = model.Enabled;
            helper.SetListObj(cert);
            return null;
        }
    }

    public class RemoveCertificateProc : BaseProcess<RemoveCertificateProcModel>
    {
        public RemoveCertificateProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveCertificateProcModel model)
        {
            GenericCmdletHelper helper = Use(new GenericCmdletHelper());
            Certificate cert = model.Find(helper);
            // Deletes by the stored name and Id of the found certificate, so a lookup by Name
            // still removes the matching object.
            helper.DelListObj(RASObjects.Certificate, cert.Name, cert.Id);
            return null;
        }
    }

    /// <summary>
    /// The certificate (not its key) in PEM.
    /// </summary>
    public class InvokeRASExportCertificateProc : BaseProcess<InvokeExportCertificateProcModel>
    {
        public InvokeRASExportCertificateProc(Context context) : base(context)
        {
        }

        protected override object Run(InvokeExportCertificateProcModel model)
        {
            // Only the certificate PEM is returned; PrivateKeyPem stays stored.
            return model.Find(Use(new GenericCmdletHelper())).CertificatePem;
        }
    }
}
