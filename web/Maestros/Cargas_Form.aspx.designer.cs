public partial class Maestros_Cargas_Form
{
    public new MasterPages_Logon Master { get { return (MasterPages_Logon)base.Master; } }
}
