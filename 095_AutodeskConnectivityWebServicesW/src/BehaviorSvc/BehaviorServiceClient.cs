/*
 * Forwards the BehaviorService operations to the inherited Channel member. Most methods pass their
 * arguments straight through. The two email-template writers go through request and response
 * wrapper types instead. Each of them has an explicit interface implementation that talks to the
 * channel and a public overload that builds the request from plain arguments and unwraps the
 * result.
 */
namespace Autodesk.Connectivity.WebServices.WCF.BehaviorSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the BehaviorService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class BehaviorServiceClient : WebServiceBaseWCF<BehaviorService>, BehaviorService
    {
        public BehaviorServiceClient()
        {
        }

        public BehaviorServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames)
        {
            return Channel.GetBehaviorConfigurationsByNames(entityClassId, behClassNames);
        }

        public void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            Channel.UpdateBehaviorAssignmentTypes(entityClassId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }

        /// <summary>
        /// As an explicit interface implementation, this can be reached only through a
        /// BehaviorService reference; the public overload below calls it that way.
        /// </summary>
        AddEmailTemplateResponse BehaviorService.AddEmailTemplate(AddEmailTemplateRequest request)
        {
            return Channel.AddEmailTemplate(request);
        }

        public EmailTemplate AddEmailTemplate(string name, string description, string subject, byte[] template)
        {
            AddEmailTemplateRequest inValue = new AddEmailTemplateRequest(name, description, subject, template);
            // The cast selects the explicit implementation above; without it the call would not
            // compile, since no public AddEmailTemplate takes a request object.
            AddEmailTemplateResponse retVal = ((BehaviorService)this).AddEmailTemplate(inValue);
            // Only the AddEmailTemplateResult member of the response is handed back to the caller.
            return retVal.AddEmailTemplateResult;
        }

        UpdateEmailTemplateResponse BehaviorService.UpdateEmailTemplate(UpdateEmailTemplateRequest request)
        {
            return Channel.UpdateEmailTemplate(request);
        }

        public EmailTemplate UpdateEmailTemplate(long id, string name, string description, string subject, byte[] template)
        {
            UpdateEmailTemplateRequest inValue = new UpdateEmailTemplateRequest(id, name, description, subject, template);
            // Same pattern as AddEmailTemplate, with the template id added in front of the request
            // arguments.
            UpdateEmailTemplateResponse retVal = ((BehaviorService)this).UpdateEmailTemplate(inValue);
            return retVal.UpdateEmailTemplateResult;
        }

        public void DeleteEmailTemplate(long id)
        {
            Channel.DeleteEmailTemplate(id);
        }

        public EmailTemplate GetEmailTemplateById(long id)
        {
            return Channel.GetEmailTemplateById(id);
        }

        public EmailTemplate[] GetAllEmailTemplates()
        {
            return Channel.GetAllEmailTemplates();
        }
    }
}
