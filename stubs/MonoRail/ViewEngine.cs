// Stand-in for Castle MonoRail (Castle.MonoRail.Framework): the view engine. Views/<view>.vm and
// Views/layouts/<layout>.vm are Scriban templates; they see the PropertyBag, the controller's helpers
// under their names, siteRoot, and the layout sees the rendered view as childContent.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Web;
using Castle.MonoRail.Framework.Helpers;
using Scriban;
using Scriban.Runtime;

namespace Castle.MonoRail.Framework
{
    internal static class ViewEngine
    {
        public static string Render(Controller controller, string view, string layout)
        {
            ScriptObject globals = new ScriptObject();
            globals.SetValue("siteRoot", RailsEngineContext.SiteRoot, false);
            foreach (HelperAttribute attribute in controller.GetType().GetCustomAttributes(typeof(HelperAttribute), true))
            {
                globals.SetValue(attribute.Name, ImportHelper(controller, attribute.HelperType), false);
            }
            foreach (DictionaryEntry entry in controller.PropertyBag)
            {
                globals.SetValue((string)entry.Key, entry.Value, false);
            }

            string content = RenderFile(Path.Combine("Views", view + ".vm"), globals);
            if (layout == null)
            {
                return content;
            }
            globals.SetValue("childContent", content, false);
            return RenderFile(Path.Combine(Path.Combine("Views", "layouts"), layout + ".vm"), globals);
        }

        private static ScriptObject ImportHelper(Controller controller, Type helperType)
        {
            object helper = Activator.CreateInstance(helperType);
            AbstractHelper abstractHelper = helper as AbstractHelper;
            if (abstractHelper != null)
            {
                abstractHelper.Controller = controller;
            }
            ScriptObject functions = new ScriptObject();
            foreach (MethodInfo method in helperType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                // Only one public method of each name becomes a template function, the first
                // GetMethods returns, so a helper's other overloads can't be called from a view;
                // NVelocity, which renders MonoRail's .vm views, picks among overloads by their
                // arguments.
                if (method.DeclaringType == typeof(object) || method.IsSpecialName || functions.ContainsKey(method.Name))
                {
                    continue;
                }
                functions.SetValue(method.Name, DynamicCustomFunction.Create(method.IsStatic ? null : helper, method), true);
            }
            return functions;
        }

        private static string RenderFile(string relativePath, ScriptObject globals)
        {
            string file = Path.Combine(HttpRuntime.AppDomainAppPath, relativePath);
            if (!File.Exists(file))
            {
                throw new HttpException(500, "View not found: " + relativePath.Replace('\\', '/'));
            }
            Template template = Template.Parse(File.ReadAllText(file), file);
            if (template.HasErrors)
            {
                throw new HttpException(500, "Errors in " + relativePath + ": " + template.Messages);
            }
            TemplateContext context = new TemplateContext();
            context.MemberRenamer = member => member.Name;
            context.EnableRelaxedTargetAccess = true;
            context.PushGlobal(globals);
            return template.Render(context);
        }
    }
}
