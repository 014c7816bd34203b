namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// An object that scripts of a site share under a name (Site.SiteObjects).
	/// </summary>
	internal class SiteObject
	{
		private string name;

		private object value;

		internal SiteObject(string name, object value)
		{
			this.name = name;
			this.value = value;
		}

		internal string Name
		{
			get { return name; }
		}

		internal object Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
