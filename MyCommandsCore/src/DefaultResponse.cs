/*
 * Response object wrapping a single settable boolean result.
 */
namespace My.Commands.Core
{
    public class DefaultResponse
    {
        /// <summary>
        /// Leaves Response at its default, false.
        /// </summary>
        public DefaultResponse()
        {
        }

        public DefaultResponse(bool response)
        {
            Response = response;
        }

        public bool Response
        {
            get;
            set;
        }
    }
}
