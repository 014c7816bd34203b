namespace OZmdOTIHlad7GoafZv5v
{
	/// <summary>
	/// An object that scripts of a site share under a name (Site.SiteObjects).
	/// </summary>
	internal class iosnxNIHQbuk1XYqldTP
	{
		private string name;

		private object value;

		internal iosnxNIHQbuk1XYqldTP(string name, object value)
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
