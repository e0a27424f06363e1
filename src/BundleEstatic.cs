public class BundleEstatic
{

    public BundleEstatic() { }

    public string Version { get; private set; }
    public void SetVersion(string version) { Version = version; }

    public string VideoVersion { get; private set; }
    public void SetVideoVersion(string videoVersion) { VideoVersion = videoVersion; }

    public string Estatic { get; private set; }
    public void SetEstatic(string estatic) { Estatic = estatic; }

    public string Drag { get; private set; }
    public void SetDrag(string drag) { Drag = drag; }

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
