using Castle.MicroKernel;
using Castle.MicroKernel.Facilities;
using Castle.MicroKernel.ModelBuilder;
using Castle.MicroKernel.Registration;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;

namespace SiteAPI.Security
{
    /// <summary>
    /// Registers the security interceptor and the inspector that
    /// attaches it to secured components.
    /// </summary>
    public class SecurityFacility : AbstractFacility
    {

        protected override void Init()
        {
            Kernel.Register(Component.For<SecurityInterceptor>().Named("security.interceptor"));

            Kernel.ComponentModelBuilder.AddContributor(new SecurityComponentInspector());
        }
    }
}
