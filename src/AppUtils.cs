using System.Globalization;
using System.Linq;

/// <summary>
/// Formats money and phone numbers, and checks what the user types in the account forms.
/// </summary>
public class AppUtils
{
    /// <summary>
    /// The amount with a dot between thousands: 1500000 gives "1.500.000".
    /// </summary>
    public static string Format(long money)
    {
        return money.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
    }

    /// <summary>
    /// The whole amount, or in short form (1.5M), with the prefix before it and the unit after it.
    /// </summary>
    public static string FormatMoney(long money, bool isShortForm = false, string unit = "", string prefix = "")
    {
        // A prefix given carries the sign, so the amount is shown without its own.
        if (!string.IsNullOrEmpty(prefix))
            money = System.Math.Abs(money);
        string text = isShortForm ? FormatMoneyCompress(money) : Format(money);
        return prefix + text + (string.IsNullOrEmpty(unit) ? string.Empty : " " + unit);
    }

    /// <summary>
    /// A short amount: 1500 gives "1.5K", 2000000 gives "2M", 3000000000 gives "3B".
    /// </summary>
    public static string FormatMoneyCompress(long money, string unit = "", string prefix = "")
    {
        string[] suffixes = { "B", "M", "K" };
        long[] sizes = { 1000000000L, 1000000L, 1000L };
        string text = Format(money);
        for (int i = 0; i < sizes.Length; i++)
        {
            if (System.Math.Abs(money) >= sizes[i])
            {
                text = ((double)money / sizes[i]).ToString("0.##", CultureInfo.InvariantCulture) + suffixes[i];
                break;
            }
        }
        return prefix + text + (string.IsNullOrEmpty(unit) ? string.Empty : " " + unit);
    }

    /// <summary>
    /// A Vietnamese number written with the country code (84...) is shown from its leading 0.
    /// </summary>
    public static string formatPhoneNumber(string phone)
    {
        if (string.IsNullOrEmpty(phone))
            return string.Empty;
        phone = phone.Trim().TrimStart('+');
        return phone.StartsWith("84") ? "0" + phone.Substring(2) : phone;
    }

    /// <summary>
    /// A user name has 6 to 20 letters or digits; otherwise a toast tells why.
    /// </summary>
    public static bool ValidateUsername(string username)
    {
        if (string.IsNullOrEmpty(username) || username.Length < 6 || username.Length > 20)
        {
            PopupToast.Show("Tên đăng nhập phải có từ 6 đến 20 ký tự");
            return false;
        }
        if (!username.All(char.IsLetterOrDigit))
        {
            PopupToast.Show("Tên đăng nhập chỉ gồm chữ và số");
            return false;
        }
        return true;
    }

    /// <summary>
    /// A password has at least 6 characters; otherwise a toast tells why.
    /// </summary>
    public static bool ValidatePassword(string password)
    {
        if (string.IsNullOrEmpty(password) || password.Length < 6)
        {
            PopupToast.Show("Mật khẩu phải có ít nhất 6 ký tự");
            return false;
        }
        return true;
    }
}
