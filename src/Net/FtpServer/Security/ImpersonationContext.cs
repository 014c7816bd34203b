/*
 * Wraps a Windows impersonation context so that disposing it undoes the impersonation, with debug
 * logging of the identity at the start and at the end. The constructor and Dispose both reset the
 * thread's current principal to a WindowsPrincipal built from the current Windows identity, so
 * role checks follow whichever identity is active.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Security;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Security
{
    class ImpersonationContext: IDisposable
    {
        Logger log = Logger.GetLogger( "ImpersonationContext" );
        WindowsImpersonationContext impersonationContext;

        /**
         * Construct.
         **/
        internal ImpersonationContext( WindowsImpersonationContext context )
        {
            // The identity is looked up for logging only when debug logging is on.
            if( log.DebugEnabled )
            {
                if( WindowsIdentity.GetCurrent() != null )
                    log.Debug( "Impersonation begin -> '{0}'",
                                       WindowsIdentity.GetCurrent().Name );
                else
                    log.Debug( "Impersonation begin" );
            }

            impersonationContext = context;

            // Change the current windows principal. Otherwise IsInRole() query will return wrong username
            AppDomain.CurrentDomain.SetPrincipalPolicy( PrincipalPolicy.WindowsPrincipal );
            System.Threading.Thread.CurrentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        }
    
        /**
         * Implementation of IDisposable
         **/
        public void Dispose()
        {
            // Undo runs first, so the identity logged and the principal set below belong to the
            // original account.
            impersonationContext.Undo();

            if( WindowsIdentity.GetCurrent() != null )
                log.Debug( "Impersonation end -> '{0}'",
                                   WindowsIdentity.GetCurrent().Name );
            else
                log.Debug( "Impersonation end" );

            System.Threading.Thread.CurrentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        }
    }
}
