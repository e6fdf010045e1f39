// Stand-in for Easy Mobile (EasyMobile): the game imports the namespace but calls nothing in it.
namespace EasyMobile
{
    public static class RuntimeManager { }
}
