/// <summary>
/// The question popup, whose answer goes to a delegate such as
/// BuyRocketsPopup.DoYouWannaBuyRocketsPopupDelegate.
/// </summary>
public class MessagePopup : Popup
{
}
