// Stand-in for Castle MonoRail (Castle.MonoRail.Framework): the attributes that controllers carry.
using System;

namespace Castle.MonoRail.Framework
{
    /// <summary>Names a controller and its area, in place of the class name less "Controller".</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ControllerDetailsAttribute : Attribute
    {
        public ControllerDetailsAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string Area { get; set; }
    }

    /// <summary>The layout (Views/layouts/name.vm) that the views of a controller or an action are rendered in.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class LayoutAttribute : Attribute
    {
        public LayoutAttribute(string layoutName)
        {
            LayoutName = layoutName;
        }

        public string LayoutName { get; private set; }
    }

    /// <summary>A helper object offered to the views under a name, by default its type's name.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class HelperAttribute : Attribute
    {
        public HelperAttribute(Type helperType) : this(helperType, null) { }

        public HelperAttribute(Type helperType, string name)
        {
            HelperType = helperType;
            Name = name ?? helperType.Name;
        }

        public Type HelperType { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>Fills an action argument from the form and query fields named prefix.Property.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class DataBindAttribute : Attribute
    {
        public DataBindAttribute(string prefix)
        {
            Prefix = prefix;
        }

        public string Prefix { get; private set; }
    }

    /// <summary>When a filter runs.</summary>
    [Flags]
    public enum ExecuteEnum
    {
        BeforeAction = 1
    }

    /// <summary>Runs an IFilter around the actions of a controller.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class FilterAttribute : Attribute
    {
        public FilterAttribute(ExecuteEnum when, Type filterType)
        {
            When = when;
            FilterType = filterType;
        }

        public ExecuteEnum When { get; private set; }

        public Type FilterType { get; private set; }
    }

    /// <summary>A filter: returning false stops the action.</summary>
    public interface IFilter
    {
        bool Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller);
    }

    /// <summary>A filter that is handed the attribute that declared it.</summary>
    public interface IFilterAttributeAware
    {
        FilterAttribute FilterAttribute { set; }
    }
}
