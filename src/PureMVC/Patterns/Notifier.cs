using PureMVC.Interfaces ;


namespace PureMVC.Patterns
{
   /// <summary>
   /// A Base <c>INotifier</c> implementation.
   /// </summary>
   /// <remarks>
   /// <para><c>MacroCommand, SimpleCommand, Mediator</c> and <c>Proxy</c> all have a need to send <c>Notifications</c>.</para>
   /// 
   /// <para>The <c>INotifier</c> interface provides a common method called <c>SendNotification</c> that relieves implementation code of the necessity to actually construct <c>Notifications</c>.</para>
   /// 
   /// <para>The <c>Notifier</c> class, which all of the above mentioned classes extend, provides an initialized reference to the <c>Facade</c> Singleton.</para>
   /// 
   /// <para>Access to the <c>Facade</c> and convenience of the <c>SendNotification</c> method are also then available to the implementation code of any MVC actor.</para>
   /// </remarks>
   /// <see cref="PureMVC.Patterns.Facade">Facade</see>
   /// <see cref="PureMVC.Patterns.Proxy">Proxy</see>
   /// <see cref="PureMVC.Interfaces.INotification">INotification</see>
   /// 
   public class Notifier : INotifier
   {
      /// <summary>
      /// Every notifier takes the shared Facade singleton when it is constructed. So the facade
      /// must be obtainable whenever a command, mediator or proxy is created. The reference is
      /// never reassigned afterwards.
      /// </summary>
      private IFacade m_facade = PureMVC.Patterns.Facade.Instance ;

      /// <summary>
      /// Send a <c>INotification</c>.
      /// </summary>
      /// <param name="notificationName">the name of the <c>INotiification</c> to send</param>
      public virtual void SendNotification(string notificationName)
      {
         // All three overloads forward to that same facade, so notifications from any actor go
         // through one place.
         m_facade.SendNotification(notificationName) ;
      }

      /// <summary>
      /// Send a <c>INotification</c>.
      /// </summary>
      /// <param name="notificationName">the name of the <c>INotiification</c> to send</param>
      /// <param name="body">the body of the <c>INotiification</c> to send</param>
      public virtual void SendNotification(string notificationName, object body)
      {
         m_facade.SendNotification(notificationName, body) ;
      }

      /// <summary>
      /// Send a <c>INotification</c>.
      /// </summary>
      /// <param name="notificationName">the name of the <c>INotiification</c> to send</param>
      /// <param name="body">the body of the <c>INotiification</c> to send</param>
      /// <param name="type">the type of the <c>INotiification</c> to send</param>
      public virtual void SendNotification(string notificationName, object body, string type)
      {
         m_facade.SendNotification(notificationName, body, type) ;
      }


      /// <summary>
      /// The <c>Facade</c> instance.
      /// </summary>
      protected IFacade Facade
      {
         // Subclasses reach the shared facade here instead of calling the singleton themselves.
         get {return m_facade ;}
      }
   }
}
