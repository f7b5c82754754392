/*
 * Holds user details tied to a serial key; the constructor sets every field to an empty string, so
 * no field starts out null.
 */
namespace TelriVik.License
{
    public class UserInfoParam
    {
        public string    SerialKey;
        public string    UserId;
        public string    MailAddress;
        public string    CompanyName;
        public string    DivisionName;
        public string    Address;
        public string    PrinterProtter;

        public UserInfoParam()
        {
            SerialKey = "";
            UserId    = "";
            MailAddress    = "";
            CompanyName  = "";
            DivisionName    = "";
            Address = "";
            PrinterProtter = "";
        }
    }
}
