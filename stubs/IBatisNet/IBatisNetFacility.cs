// Stand-in for the Castle IBatisNet facility (Castle.Facilities.IBatisNetIntegration): it builds the
// SqlMapper from the SqlMap.config that its "config" attribute names (relative to the application's
// folder) and registers it in the container.
using System;
using System.IO;
using Castle.MicroKernel.Facilities;
using Castle.MicroKernel.Registration;
using IBatisNet.DataMapper;

namespace Castle.Facilities.IBatisNetIntegration
{
    public class IBatisNetFacility : AbstractFacility
    {
        protected override void Init()
        {
            string config = FacilityConfig == null ? null : FacilityConfig.Attributes["config"];
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config ?? "SqlMap.config");
            Kernel.Register(Component.For<SqlMapper>().Instance(new SqlMapper(file)));
        }
    }

    /// <summary>Marks a component whose data mapper session is opened for each call.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UsesAutomaticSessionCreationAttribute : Attribute
    {
    }
}
