using System ;

using PureMVC.Interfaces ;


namespace PureMVC.Patterns
{

   /// <summary>
   /// A base <c>IProxy</c> implementation.
   /// </summary>
   /// <remarks>
   /// <para>In PureMVC, <c>Proxy</c> classes are used to manage parts of the application's data model.</para>
   /// 
   /// <para>A <c>Proxy</c> might simply manage a reference to a local data object, in which case interacting with it might involve setting and getting of its information. </para>
   /// 
   /// <para>More sophisticated <c>Proxy</c> classes might also create, maintain, and manage collections of data objects. </para>
   /// 
   /// <para><c>Proxy</c> classes are also used to encapsulate the application's interaction with remote services to save or retrieve data, in which case they might follow a Data Access Object pattern.</para>
   /// 
   /// <para>Additionally, because by PureMVC best practice convention, it is the <c>Proxy</c>'s job to function as a learning center about the real world of the game data ( local and remote )  the <c>Proxy</c> contains all utility methods related to transforming, parsing, and formatting data model information.</para>
   /// </remarks>
   public class Proxy : Notifier, IProxy
   {

      /// <summary>
      /// The injected name of the <c>Proxy</c> instance.
      /// </summary>
      protected string m_proxyName ;

      
      /// <summary>
      /// Optional contract by which some proxy implementations ( most typically those associated with
      /// the wrapping of web services ) will get their <c>WebRequest</c> results.
      /// </summary>
      protected object m_data ;

      /// <summary>
      /// The default name of <c>Proxy</c> instances.
      /// </summary>
      public static string NAME = "Proxy" ;

      /// <summary>
      /// Constructor, provided largely for testing so an instance may be created with a different name.
      /// </summary>
      public Proxy() : this(NAME, null) {}

      /// <summary>
      /// Constructor, provided largely for testing so an instance may be created with a different name.
      /// </summary>
      /// <param name="proxyName">the name of the <c>Proxy</c> instance.</param>
      public Proxy(string proxyName) : this(proxyName, null) {}

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="proxyName">the name of the <c>Proxy</c> instance</param>
      /// <param name="data">an initial data value</param>
      public Proxy(string proxyName, object data)
      {
         // A null name falls back to NAME, so every proxy built without a name reports the same
         // ProxyName. NAME is read at construction, so changing it later affects only proxies
         // created after the change.
         m_proxyName = (proxyName != null) ? proxyName : NAME ;
         // A null data argument leaves m_data null; use the Data setter to assign it later.
         if (data != null)
            m_data = data ;
      }


      /// <summary>
      /// Called by the <c>Model</c> when the <c>Proxy</c> is registered with it.
      /// </summary>
      public virtual void OnRegister()
      {
      }

      /// <summary>
      /// Called by the <c>Model</c> when the <c>Proxy</c> is removed from it.
      /// </summary>
      public virtual void OnRemove()
      {
      }


      /// <summary>
      /// Get the name of the <c>Proxy</c> instance.
      /// </summary>
      public virtual string ProxyName
      {
         // The name is fixed at construction; there is no setter.
         get { return m_proxyName ; }
      }

      /// <summary>
      /// Set the data at runtime ( overriding any existing optional injected value )
      /// </summary>
      public virtual object Data
      {
         // The setter replaces the whole object and sends no notification.
         set { m_data = value ; }
         get { return m_data ; }
      }
   }
}
