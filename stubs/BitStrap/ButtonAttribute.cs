// Stand-in for BitStrap's ButtonAttribute: marks a method shown as an inspector button (editor only, no runtime effect).
namespace BitStrap
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ButtonAttribute : System.Attribute
    {
    }
}
