// Stand-in for the JackSParrot messaging library: the game only imports its namespaces, which another assembly sees only when they hold a public type.
namespace JackSParrot
{
    public static class Namespace { }
}

namespace JackSParrot.Messages
{
    public static class Namespace { }
}
