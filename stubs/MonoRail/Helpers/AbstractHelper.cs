// Stand-in for Castle MonoRail (Castle.MonoRail.Framework.Helpers): the base of view helpers.
namespace Castle.MonoRail.Framework.Helpers
{
    public abstract class AbstractHelper
    {
        /// <summary>The controller whose views the helper serves.</summary>
        public Controller Controller { get; set; }
    }
}
