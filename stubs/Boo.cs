// Stand-in for the Boo language runtime that three scripts import: only op_Addition, which
// NewBehaviourScript calls to join two strings.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
    }
}
