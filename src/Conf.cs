public class Conf
{

    public Conf() { }

    public string Vibracio { get; private set; }
    public void SetVibracio(string vibracio) { Vibracio = vibracio; }

    public string QRScan { get; private set; }
    public void SetQRScan(string qrScan) { QRScan = qrScan; }

    public string QRWindow { get; private set; }
    public void SetQRWindow(string qrWindow) { QRWindow = qrWindow; }
}
