#pragma warning disable 1591

namespace App1.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Raw
		{
			
			// aapt resource value: 0x7f120000
			public const int warning = 2131820544;
			
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw()
			{
			}
		}
	}
}
#pragma warning restore 1591
