namespace JoinCount.Properties
{
	/// <summary>
	/// The program's resources: the translations that Translate.Trans.Get looks up.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCode()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager =>
			resourceMan ??= new global::System.Resources.ResourceManager("JoinCount.Properties.Resources", typeof(Resources).Assembly);
	}
}
