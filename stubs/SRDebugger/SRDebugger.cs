// Stand-in for the SRDebugger options panel: holds the registered option containers, prints them
// on the console as the panel would show them, and presses an option by its display name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

public class SROptions
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }
}

public class SRDebug
{
    public static SRDebug Instance { get; } = new SRDebug();

    private readonly List<object> m_containers = new List<object>();

    public void AddOptionContainer(object container)
    {
        m_containers.Add(container);
    }

    /// <summary>
    /// The options grouped by category, ordered by Sort then name; properties show their value.
    /// </summary>
    public void ShowDebugPanel()
    {
        foreach (var category in Options().GroupBy(option => option.Member.GetCustomAttribute<CategoryAttribute>()?.Category ?? "Default"))
        {
            Console.WriteLine("[" + category.Key + "]");
            foreach (var option in category.OrderBy(o => o.Member.GetCustomAttribute<SROptions.SortAttribute>()?.SortPriority ?? 0).ThenBy(o => o.Name))
            {
                var property = option.Member as PropertyInfo;
                Console.WriteLine("  " + option.Name + (property == null ? "" : " = " + property.GetValue(option.Container)));
            }
        }
    }

    /// <summary>
    /// Invokes the method shown under that name, or sets the property from the text (an enum by
    /// its name).
    /// </summary>
    public void PressOption(string name, string value = null)
    {
        var option = Options().FirstOrDefault(o => o.Name == name);
        if (option.Member == null)
        {
            Console.WriteLine("No option named \"" + name + "\". The options are:");
            ShowDebugPanel();
        }
        else if (option.Member is MethodInfo method)
        {
            method.Invoke(option.Container, null);
        }
        else
        {
            var property = (PropertyInfo)option.Member;
            Type type = property.PropertyType;
            property.SetValue(option.Container, type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }
    }

    private IEnumerable<(object Container, MemberInfo Member, string Name)> Options()
    {
        foreach (object container in m_containers)
        {
            foreach (MemberInfo member in container.GetType().GetMembers())
            {
                var displayName = member.GetCustomAttribute<SROptions.DisplayNameAttribute>();
                if (displayName != null) yield return (container, member, displayName.Name);
            }
        }
    }
}
