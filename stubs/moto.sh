#!/usr/bin/env bash
# Stand-in for the AWS cloud: runs moto's server on 127.0.0.1:5000 around COMMAND...,
# with AWS_ENDPOINT_URL pointing the AWSSDK stand-in at it, and exits with COMMAND's status.
# Flask-CORS comes from Debian's python3-flask-cors, whose folder is appended to sys.path
# (put first, Debian's older Flask would shadow moto's).
set -u
python3 -c 'import sys; sys.path.append("/usr/lib/python3/dist-packages"); from moto.server import main; main()' \
    -H 127.0.0.1 -p 5000 >"${TMPDIR:-/tmp}/moto.log" 2>&1 &
pid=$!
for _ in $(seq 1 150); do
    curl -s -o /dev/null http://127.0.0.1:5000/moto-api/ && break
    sleep 0.2
done
AWS_ENDPOINT_URL=http://127.0.0.1:5000 "$@"
status=$?
kill "$pid"
exit $status
