using PureMVC.Interfaces ;


namespace PureMVC.Patterns
{
   /// <summary>
   /// A base <c>ICommand</c> implementation.
   /// </summary>
   /// <remarks>
   /// <para>
   /// Your subclass must override <c>Execute</c> to do the work.
   /// </para>
   /// 
   /// <para>
   /// <c>SimpleCommands</c> are useful for preparing or cleaning up 
   /// model or view state, but it's generally the job of 
   /// <c>Mediators</c> and <c>Proxies</c> to participate in 
   /// Facade messaging.
   /// </para>
   /// </remarks>
   public class SimpleCommand : Notifier, ICommand
   {
      /// <summary>
      /// Fulfill the use-case initiated by the given <c>INotification</c>
      /// </summary>
      /// <param name="notification">the <c>INotification</c> to handle</param>
      public virtual void Execute(INotification notification)
      {
      }
   }
}
