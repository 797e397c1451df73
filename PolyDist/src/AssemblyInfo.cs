using System;
using System.Reflection;

namespace PolyDist
{
	/// <summary>
	/// Classe permettant un accès aux informations &lt;&lt;attribute&gt;&gt; de votre .exe.
	/// different à AssemblyInfo pour le.dll
	/// </summary>
	public class AssemblyInfo
	{
		private Type		 myType;
		/// <summary>
		/// Constructeur, à appeler pour instancier une classe fille héritée de votre frmMain
		/// </summary>
		public AssemblyInfo()
		{
			myType = typeof(frmMain);
		}

		/// <summary>
		/// Renvoie le nom de l'assembly
		/// </summary>
		public string AsmName	{	get{ return myType.Assembly.GetName().Name.ToString();				}	}
		
		/// <summary>
		/// Renvoie le nom de qualification de l'assembly
		/// </summary>
		public string AsmFQName	{	get{ return myType.Assembly.GetName().FullName.ToString();			}	}
		
		/// <summary>
		/// Renvoie le Copyright
		/// </summary>
		public string Copyright	{	get {
					Type			copyrightType = typeof(AssemblyCopyrightAttribute);
					return ((AssemblyCopyrightAttribute) myType.Assembly.GetCustomAttributes(copyrightType, false)[0]).Copyright;
				} }
		
		/// <summary>
		/// Renvoie la société
		/// </summary>
		public string Company {
			get {
					Type			CompanyType = typeof(AssemblyCompanyAttribute);
					return ((AssemblyCompanyAttribute) myType.Assembly.GetCustomAttributes(CompanyType, false)[0]).Company;
				}
		}
		
		/// <summary>
		/// Renvoie le nom du produit, du projet
		/// </summary>
		public string Product {
			get {
					Type			ProductType = typeof(AssemblyProductAttribute);
					return ((AssemblyProductAttribute) myType.Assembly.GetCustomAttributes(ProductType, false)[0]).Product;
				}
		}

		/// <summary>
		/// Renvoie le titre
		/// </summary>
		public string Title {
			get {
					Type			TitleType = typeof(AssemblyTitleAttribute);
					return ((AssemblyTitleAttribute) myType.Assembly.GetCustomAttributes(TitleType, false)[0]).Title;
				}
		}

		/// <summary>
		/// Renvoie la version en clair
		/// </summary>
		public string Version {
			get
			{
					return myType.Assembly.GetName().Version.ToString();
			}
		}
	
	}
}
