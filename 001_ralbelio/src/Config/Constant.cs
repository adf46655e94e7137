/*
 * Gathers string constants that name configuration settings: the database connection, either as
 * one connection string or as separate parts, the encryption key and vector, and the temporary and
 * log directories.
 */
namespace ralbelio.Config
{
    public class Constant
    {
        // 데이터베이스 연결문자열
        public const string CONFIGURATION_DB_CONNECTION_STRING = "DB_CONNECTION";

        /// <summary>
        /// Kind, address, port, service name, ID and password describe the database piece by piece,
        /// as an alternative to the single connection-string setting above.
        /// </summary>
        public const string CONFIGURATION_DB_KIND = "DB_KIND";
        public const string CONFIGURATION_DB_ADDRESS = "DB_ADDRESS";
        public const string CONFIGURATION_DB_PORT = "DB_PORT";
        public const string CONFIGURATION_DB_SERVICENAME = "DB_SERVICENAME";
        public const string CONFIGURATION_DB_ID = "DB_ID";
        public const string CONFIGURATION_DB_PASSWORD = "DB_PASSWORD";
        // 암호화 키
        public const string CONFIGURATION_CRYPTO_KEY = "CRYPTO_KEY";
        public const string CONFIGURATION_CRYPTO_VECTOR = "CRYPTO_VECTOR";
        // 임시 디렉토리
        public const string CONFIGURATION_TEMP_DIR = "TEMP_DIR";
        // 로그 디렉토리
        public const string CONFIGURATION_LOG_DIR = "LOG_DIR";
    }
}
