// Stand-in for the outside SalazkiUIFormBuilder library: builds a form's controls, binding each to
// a property path of the form model.
using System.Linq.Expressions;
using System.Text.Json;

namespace SalazkiUIFormBuilder;

public static class ControlFactory
{
    public static ControlBuilder<T> Build<T>() => new();
}

/// <summary>
/// Collects the controls of a form over T. Each control's Field is the camel-case path of its
/// property, prefixed with the path of T inside the root model when UseRoot was called.
/// </summary>
public class ControlBuilder<T>
{
    private readonly List<ControlDTO> _controls = [];
    private string _rootPath = "";

    /// <summary>
    /// The form is posted as TRoot, and T is reached from it by the given path.
    /// </summary>
    public ControlBuilder<T> UseRoot<TRoot>(Expression<Func<TRoot, T>> path)
    {
        _rootPath = GetPath(path);
        return this;
    }

    public ControlBuilder<T> AddTextField<TValue>(Expression<Func<T, TValue>> field, TextFieldControlDTO control) => Add(field, control);

    public ControlBuilder<T> AddDropdown<TValue>(Expression<Func<T, TValue>> field, DropdownControlDTO control) => Add(field, control);

    public List<ControlDTO> Build() => _controls.ToList();

    private ControlBuilder<T> Add(LambdaExpression field, ControlDTO control)
    {
        var path = GetPath(field);
        control.Field = _rootPath.Length == 0 ? path : path.Length == 0 ? _rootPath : $"{_rootPath}.{path}";
        _controls.Add(control);
        return this;
    }

    private static string GetPath(LambdaExpression expression)
    {
        var names = new List<string>();
        var node = expression.Body;
        while (true)
        {
            switch (node)
            {
                case UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked or ExpressionType.TypeAs } unary:
                    node = unary.Operand;
                    continue;
                case MemberExpression member:
                    names.Insert(0, JsonNamingPolicy.CamelCase.ConvertName(member.Member.Name));
                    node = member.Expression;
                    continue;
                case ParameterExpression:
                    return string.Join(".", names);
                default:
                    throw new ArgumentException($"Not a property path: {expression}", nameof(expression));
            }
        }
    }
}
