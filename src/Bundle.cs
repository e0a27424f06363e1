public class Bundle
{

    public Bundle() { }

    public string BundleName { get; private set; }
    public void SetBundleName(string bundleName) { BundleName = bundleName; }

    public string AndroidBundle { get; private set; }
    public void SetAndroidBundle(string androidBundle) { AndroidBundle = androidBundle; }

    public string IphoneBundle { get; private set; }
    public void SetIphoneBundle(string iphoneBundle) { IphoneBundle = iphoneBundle; }

    public string Video { get; private set; }
    public void SetVideo(string video) { Video = video; }

    public string BundleDetailUrl { get; private set; }
    public void SetBundleDetailUrl(string bundleDetailUrl) { BundleDetailUrl = bundleDetailUrl; }

    public string Version { get; private set; }
    public void SetVersion(string version) { Version = version; }

    public string VideoVersion { get; private set; }
    public void SetVideoVersion(string videoVersion) { VideoVersion = videoVersion; }

    public string Size { get; private set; }
    public void SetSize(string size) { Size = size; }

    public string ImageTarget { get; private set; }
    public void SetImageTarget(string imageTarget) { ImageTarget = imageTarget; }

    public string Password { get; private set; }
    public void SetPassword(string password) { Password = password; }

    public string Estatic { get; private set; }
    public void SetEstatic(string estatic) { Estatic = estatic; }

    public string Drag { get; private set; }
    public void SetDrag(string drag) { Drag = drag; }

    public string Hole { get; private set; }
    public void SetHole(string hole) { Hole = hole; }

    public string Sphere { get; private set; }
    public void SetSphere(string sphere) { Sphere = sphere; }

    public string Resize { get; private set; }
    public void SetResize(string resize) { Resize = resize; }

    public string Gyro { get; private set; }
    public void SetGyro(string gyro) { Gyro = gyro; }

    public string Edit { get; private set; }
    public void SetEdit(string edit) { Edit = edit; }

    public string Reorientar { get; private set; }
    public void SetReorientar(string reorientar) { Reorientar = reorientar; }

    public string Record { get; private set; }
    public void SetRecord(string record) { Record = record; }
}
