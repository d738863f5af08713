/*
 * Lists, downloads, uploads and deletes objects in Amazon S3 buckets, and checks or creates the
 * buckets themselves. The constructor reads the bucket, key pair and region from a JSON connection
 * string, and every method that calls S3 builds its own client from those three values. Blank
 * container arguments fall back to the default bucket through GetContainerNameToUse. Listings page
 * through ListObjectsV2, using the fixed start of a wildcard pattern as the server-side prefix and
 * then matching each key with the Visual Basic Like operator. Every async SDK call receives Token
 * and is awaited synchronously.
 */
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using ZALBEFEN.DataSync.Drive.File;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using static System.Net.Mime.MediaTypeNames;

namespace ZALBEFEN.DataSync.Drive
{
    public class ConnectionAWSS3 : BaseDriveConnection, IDriveConnection
    {
        /// <summary>
        /// Always true, so callers are told that objects have to be copied to a local file, for
        /// example through GetFile, before their content can be used.
        /// </summary>
        public bool MustDownload { get { return true; } }

        /// <summary>
        /// Cancellation token set once in the constructor and passed to every S3 request; a
        /// cancelled token makes the blocking calls throw.
        /// </summary>
        public CancellationToken Token { get; private set; }

        public string StoreInternalName => "awss3"; 

        public string StoreDisplayName { get => "AWS S3 Bucket"; }

        public string ConnectionString { get; set; }

        public string AccessKey { get; set; }
        public string AccessSecret { get; set; }
        public string Region { get; set; }

        public event ExecutionDebugOutputDelegate OnOutput;

        public ConnectionAWSS3(string connectionString, CancellationToken token)
        {
            this.ConnectionString = connectionString;
            // The JSON must contain the properties bucket, accessKey, accessSecret and region; if
            // any of them is missing, the dynamic lookup yields null and the following ToString
            // call throws at runtime.
            dynamic myConnectionString = JsonConvert.DeserializeObject(connectionString);
            // The bucket becomes the default container used whenever a method receives a null or
            // empty container name.
            this.DefaultPathOrContainer = (string)myConnectionString.bucket.ToString();
            this.AccessKey = (string)myConnectionString.accessKey.ToString();
            this.AccessSecret = (string)myConnectionString.accessSecret.ToString();

            this.Region = (string)myConnectionString.region.ToString();
            this.Token = token;
        }

        /// <summary>
        /// Returns the argument unchanged unless it is null or empty, in which case the default
        /// bucket from the connection string is used, so passing "" targets the configured bucket.
        /// </summary>
        public string GetContainerNameToUse(string containerName)
        {
            string c = containerName;

            if (string.IsNullOrEmpty(containerName))
                c = DefaultPathOrContainer;

            return c;
        }


        public string GetFile(string fileName)
        {
            return this.GetFile(fileName, this.PathOrContainerToUse);
        }

        /// <summary>
        /// Downloads to a new, randomly named .tmp file in the system temp folder and returns that
        /// path; the caller owns the file and is responsible for removing it.
        /// </summary>
        public string GetFile(string fileName, string containerName)
        {

            // Removing the dashes leaves 32 hex characters, so every call gets a distinct name and
            // downloads cannot collide.
            string newTmpFileName = Guid.NewGuid().ToString().Replace("-", "") + ".tmp";
            string downloadPath = Path.GetTempPath() + "\\" + newTmpFileName;


            
            return GetFile(fileName, containerName, downloadPath);

         }


        public string[] GetFiles()
        {
            return this.GetFiles(this.PathOrContainerToUse);
        }

        public string[] GetFiles(string container)
        {
            return this.GetFiles(container, null);
        }


        /// <summary>
        /// Returns the keys of all objects in the bucket that match a Like pattern, or every key
        /// when the pattern is null or empty; it reads the bucket page by page until S3 reports no
        /// more pages.
        /// </summary>
        public string[] GetFiles(string container, string pattern)
        {
            List<string> lResults = new List<string>();

            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            // The region is looked up by its system name, such as "eu-west-1", so the connection
            // string must use that form.
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);


            string ContinuationToken = null;

            string pmPattern = "";


           // A server-side prefix is only derived when the pattern begins with literal text and
           // also contains a wildcard; otherwise the prefix stays empty, the whole bucket is
           // listed, and the Like test below does all the filtering.
           if(!string.IsNullOrEmpty(pattern) && pattern.Length>0 && !pattern.StartsWith("*") && !pattern.StartsWith("?"))
            {
                if(pattern.Contains("?") || pattern.Contains("*"))
                {
                    try
                    {
                        // For example, "logs/a*.txt" splits at the first '*' into "logs/a" and
                        // ".txt", so S3 returns only keys starting with "logs/a".
                        pmPattern = pattern.Split(new char[] { '*', '?' })[0]; // primo  tratto fisso
                    }
                    catch
                    {

                    }

                }

            }


            while (true)
            {
                var listObjectRequest = new ListObjectsV2Request()
                {
                    BucketName = this.GetContainerNameToUse(container),
                    Prefix = pmPattern
                };

                listObjectRequest.ContinuationToken = ContinuationToken;

                // Blocking on the awaiter rethrows SDK or cancellation exceptions directly instead
                // of wrapping them in an AggregateException.
                var response = s3Client.ListObjectsV2Async(listObjectRequest,this.Token).GetAwaiter().GetResult();
                // An empty continuation token means the last page has been read, and the check
                // after the loop body ends the loop.
                ContinuationToken = response.NextContinuationToken;
                if (response.KeyCount > 0)
                {
                    foreach (S3Object obj in response.S3Objects)
                    {
                        // Binary comparison makes the match case-sensitive; in Like syntax, '*'
                        // and '?' are wildcards, '#' matches a digit and brackets form character
                        // lists.
                        if(string.IsNullOrEmpty(pattern) || LikeOperator.LikeString(obj.Key.ToString(), pattern, Microsoft.VisualBasic.CompareMethod.Binary) )
                            lResults.Add(obj.Key.ToString());
                    }
                }
                if (string.IsNullOrEmpty(ContinuationToken))
                {
                    break;
                }
            }

            return lResults.ToArray();
        }



        /// <summary>
        /// Copies the object into downloadPath, replacing any file already there, and returns the
        /// same path so it can be used like the result of the two-argument overload.
        /// </summary>
        public string GetFile(string fileName, string containerName, string downloadPath)
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);

            S3FileInfo fileInfo = new S3FileInfo(s3Client, this.GetContainerNameToUse(containerName), fileName);

            // The debug message is sent before the transfer starts, so it appears even when the
            // download later fails.
            this.OnOutput?.Invoke(null, "S3", MessageLevel.Debug, "Downloading TMP file from " + this.GetContainerNameToUse(containerName) + "/" + fileName + " -> " + downloadPath);
            fileInfo.CopyToLocal(downloadPath, true);


            return downloadPath;
        }

        public void Copy(string localFileName, string fileName, string containerName)
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);

            S3FileInfo fileInfo = new S3FileInfo(s3Client, this.GetContainerNameToUse(containerName), fileName);

            this.OnOutput?.Invoke(null, "S3", MessageLevel.Debug, "Uploading TMP file from " + localFileName + " -> " + this.GetContainerNameToUse(containerName) + "/" + fileName);
            // The true flag overwrites an existing object with the same key.
            fileInfo.CopyFromLocal(localFileName, true);

        }

        public void Delete(string fileName, string containerName)
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);

            S3FileInfo fileInfo = new S3FileInfo(s3Client, this.GetContainerNameToUse(containerName), fileName);

            this.OnOutput?.Invoke(null, "S3", MessageLevel.Debug, "Deleting Object " + this.GetContainerNameToUse(containerName) + "/" + fileName);

            // The existence check turns deleting a missing key into a no-op, although the debug
            // message above has already been emitted.
            if (fileInfo.Exists)
                fileInfo.Delete();
        }

        public bool ContainerExists()
        {
            return this.ContainerExists(this.PathOrContainerToUse);
        }


        public bool ContainerExists(string containerName)
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);


            // Existence is decided by listing the buckets visible to these credentials and
            // comparing names exactly, so a bucket that exists but is not listed for this account
            // reports false.
            var listResponse = s3Client.ListBucketsAsync(this.Token).GetAwaiter().GetResult();
            foreach (S3Bucket bucket in listResponse.Buckets)
            {
                if (bucket.BucketName == this.GetContainerNameToUse(containerName))
                    return true;
            }

            return false;



        }

        public void CreateContainerIfNotExists(string containerName)
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);

            // Sends the create request directly, with no existence check first, and does not
            // inspect the response.
            var putBucketResponse = s3Client.PutBucketAsync(this.GetContainerNameToUse(containerName),this.Token).GetAwaiter().GetResult();
          

        }





        public bool FileExists(string fileName)
        {
            return this.FileExists(fileName, this.PathOrContainerToUse);
        }

        public bool FileExists(string fileName, string containerName)
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);

            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);

            S3FileInfo fileInfo = new S3FileInfo(s3Client, this.GetContainerNameToUse(containerName), fileName);
            // A single exists query on the key; the content is not downloaded.
            return fileInfo.Exists;

           


        }

        /// <summary>
        /// Success means no exception: listing the buckets fails if the key pair, secret or region
        /// is unusable, and the first bucket that is read is not used.
        /// </summary>
        public void TryConnection()
        {
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);


            var listResponse = s3Client.ListBucketsAsync(this.Token).GetAwaiter().GetResult();
            S3Bucket first = listResponse.Buckets.FirstOrDefault();

        }


        public List<string> GetContainers(string nameStartsWith=null)
        {

            // The prefix match ignores case; a null prefix becomes "", which every name starts
            // with, so all buckets are returned.
            return this.ListBuckets().Where(p => p.StartsWith((nameStartsWith ?? "") , StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public List<string> ListBuckets()
        {
            List<string> buckets = new List<string>();
            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);


            var listResponse = s3Client.ListBucketsAsync(this.Token).GetAwaiter().GetResult();
            foreach (S3Bucket bucket in listResponse.Buckets)
            {

                buckets.Add(bucket.BucketName);

            }


            return buckets;

        }

        /// <summary>
        /// Builds file descriptors for matching objects modified after lastTsPointer;
        /// includeSubdirectories widens the search to every bucket from ListBuckets rather than
        /// descending into folders.
        /// </summary>
        public GenericFile[] ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly = false)
        {
            List<string> lBuckets = new List<string>();
            List<GenericFile> lFiles = new List<GenericFile>();

            if (includeSubdirectories)
            {
                lBuckets = this.ListBuckets();
            }
            else
            {
                lBuckets.Add(this.PathOrContainerToUse);
            }

            // The pointer is parsed with the current culture's date rules and throws if it is not
            // a valid date; without a pointer, MinValue lets every object through.
            DateTime dtLastTsPointer = !string.IsNullOrEmpty(lastTsPointer) ? DateTime.Parse(lastTsPointer) : DateTime.MinValue;

            AWSCredentials awsCredentials = new BasicAWSCredentials(this.AccessKey, this.AccessSecret);
            AmazonS3Config config = new AmazonS3Config();
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(this.Region);
            AmazonS3Client s3Client = new AmazonS3Client(awsCredentials, config);

            // The prefix is derived exactly as in GetFiles and applied to every bucket that is
            // scanned.
            string pmPattern = "";

            if (!string.IsNullOrEmpty(pattern) && pattern.Length > 0 && !pattern.StartsWith("*") && !pattern.StartsWith("?"))
            {
                if (pattern.Contains("?") || pattern.Contains("*"))
                {
                    try
                    {
                        pmPattern = pattern.Split(new char[] { '*', '?' })[0]; // primo  tratto fisso
                    }
                    catch
                    {

                    }

                }

            }

            foreach (string bucket in lBuckets)
            {

                string ContinuationToken = null;
                while (true)
                {
                    var listRequest = new ListObjectsV2Request()
                    {
                        BucketName = bucket,
                        Prefix = pmPattern
                       
                    };

                    listRequest.ContinuationToken = ContinuationToken;

                    var response = s3Client.ListObjectsV2Async(listRequest,this.Token).GetAwaiter().GetResult();
                    ContinuationToken = response.NextContinuationToken;
                    if (response.KeyCount > 0)
                    {
                        foreach (S3Object obj in response.S3Objects)
                        {
                            if (string.IsNullOrEmpty(pattern) || LikeOperator.LikeString(obj.Key.ToString(), pattern, Microsoft.VisualBasic.CompareMethod.Binary))
                            {
                                // The strict greater-than excludes an object whose timestamp
                                // equals the pointer, so passing the newest LastModified from a
                                // previous run returns only later changes.
                                if (string.IsNullOrEmpty(lastTsPointer) || obj.LastModified.ToUniversalTime()>dtLastTsPointer.ToUniversalTime() )
                                {

                                    lFiles.Add(new GenericFile()
                                    {
                                        FileName = obj.Key.ToString(),
                                        Container = bucket,
                                        LastModified = obj.LastModified,
                                        Size = obj.Size,
                                        MustDownload = true
                                    });

                                    // Leaves the per-page loop once one file is found; the two
                                    // checks below then stop the paging loop and the bucket loop,
                                    // so at most one file is returned.
                                    if (firstFileOnly)
                                        break;
                                }

                            }

                        }
                    }
                    if(firstFileOnly && lFiles.Count>0)
                    {
                        break;

                    }
                    // Each bucket starts with a null token, so paging restarts from the first page
                    // when the outer loop moves to the next bucket.
                    if (string.IsNullOrEmpty(ContinuationToken))
                    {
                        break;
                    }
                }

                if (firstFileOnly && lFiles.Count > 0)
                {
                    break;

                }
            }
            return lFiles.ToArray();


        }



    }
}
