// Stand-in for the maker's registration service: nobody is registered here.
namespace AbRegistration
{
    public static class AbRegistrationFacade
    {
        public static string GetUserEmail()
        {
            return "";
        }
    }
}
